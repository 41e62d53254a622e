/*
 * Maps game events to named clips and plays them through AudioManager, with each effect gated by
 * the saved sound setting. Background music always starts, but its volume follows the saved BGM
 * flag. Volume changes find every AudioSource in the scene and split them by GameObject name:
 * sources named like the current BGM clip get the music volume, and all others get the effect
 * volume.
 */
using UnityEngine;
using PririTo;

public class GameAudioManager : AudioManager
{
    float bgmVol = 0;
    /// <summary>
    /// PlayShoot picks one of these at random on each call.
    /// </summary>
    string[] shootSounds = {
    "canon_shot_4_1",
    "canon_shot_4_2",
    "canon_shot_4_3"
};

    /// <summary>
    /// This array has a single entry, so PlayEnemyBeHit's random pick always returns it.
    /// </summary>
    string[] enemyBeHitSounds = { "ball_blast_2_1" };

    string enemyDead = "enemyDead";

    string coin = "coin_1";
    string coins = "off_coin";
    string win = "clear";
    string lose = "death";

    string bgm = "bgm_01-1";

    string chest = "get_daoju_01";

    string click = "menu_click_08";

    string showPanel = "title_rogo";

    string showWarnningBoss = "boss";
    string triggerSkill = "bugL";
    /// <summary>
    /// Same clip name as energyBall, but this one goes through PlaySound while energyBall goes
    /// through PlayMusic.
    /// </summary>
    string chestBombExplode = "etfx_shoot_lightning2";
    string chestExplode = "pBoom";
    string energyBall = "etfx_shoot_lightning2";

    public GameAudioManager(IAssetManager _assetMgr, ISaveManager _saveMgr) : base(_assetMgr, _saveMgr)
    {

    }
    public void PlayShowWarnningBoss()
    {
        if (SaveStatic.GetSound()) { 
        PlaySound(showWarnningBoss, true);
        }
    }
    public void PlayChestBombExplode()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(chestBombExplode, true);
        }
    }
    public void PlayEnergyBall()
    {
        if (SaveStatic.GetSound())
        {
            // Playing through the music path lets StopPlayEnergyBall stop it by name.
            PlayMusic(energyBall);
        }
    }

    public void StopPlayEnergyBall()
    {
        if (SaveStatic.GetSound())
        {
            StopMusic(energyBall);
        }
    }

    public void PlayChestExplode()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(chestExplode, true);
        }
    }


    public void PlayTriggerSkill()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(triggerSkill, true);
        }
    }
    public void PlayShoot()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(shootSounds[UnityEngine.Random.Range(0, shootSounds.Length)], true);
        }
    }

    public void PlayEnemyDead()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(enemyDead, true);
        }
    }

    public void PlayEnemyBeHit()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(enemyBeHitSounds[UnityEngine.Random.Range(0, enemyBeHitSounds.Length)], true);
        }
    }
    public void PlayGetCoin()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(coin, true);
        }
    }
    public void PlayGetCoins()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(coins, true);
        }
    }
    public void PlayWin()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(win, true);
        }
    }
    public void PlayLose()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(lose, true);
        }
    }
    public void PlayShowPanel()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(showPanel, true);
        }
    }
    /// <summary>
    /// Set by PlayBGM; SetBGMVol and SetVol use it to tell the music source from effect sources.
    /// </summary>
    private string bgmName = string.Empty;
    public void PlayBGM()
    {
        // bgmName is set before SetBGMVol below, which needs it to find the music source.
        bgmName = bgm;
        PlayMusic(bgm);
        // Music plays regardless of the setting; when BGM is off, it is only muted with volume 0.
        SetBGMVol(SaveStatic.GetBGM() ? 1 : 0);
    }

    public void PlayChest()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(chest, true);
        }
    }

    public void PlayClick()
    {
        if (SaveStatic.GetSound())
        {
            PlaySound(click, true);
        }

    }
    public void SetBGMVol(float v)
    {
        // FindObjectsOfType scans the whole scene and returns active objects only.
        AudioSource[] audios = GameObject.FindObjectsOfType<AudioSource>();

        for (int i = 0; i < audios.Length; i++)
        {
            if (audios[i].name.Equals(bgmName))
            {
                // bgmVol changes only when a source with the BGM name exists.
                bgmVol = v;
                audios[i].volume = bgmVol;
            }
        }
    }
    public override void SetVol(float v)
    {
        AudioSource[] audios = GameObject.FindObjectsOfType<AudioSource>();

        for (int i = 0; i < audios.Length; i++)
        {
            // Every source whose name differs from the BGM name counts as an effect source.
            if (!audios[i].name.Equals(bgmName))
            {
                audios[i].volume = v;
            }
        }
    }
}
