using UnityEngine;
using PririTo;

/// <summary>
/// Sound effects obey the sound setting; the music track is tracked by name so its volume is set
/// apart from effects.
/// </summary>
public class GameAudioManager : AudioManager
{
    float bgmVol = 0;
    string[] shootSounds = {
    "canon_shot_4_1",
    "canon_shot_4_2",
    "canon_shot_4_3"
};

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
    string chestBombExplode = "etfx_shoot_lightning2";
    string chestExplode = "pBoom";
    string energyBall = "etfx_shoot_lightning2";

    public GameAudioManager(IAssetManager _assetMgr, ISaveManager _saveMgr) : base(_assetMgr, _saveMgr)
    {

    }
    public void PlayShowWarnningBoss()
    {
        if (SaveStatic.GetSound()) { 
        var n = showWarnningBoss;
        PlaySound(n, true);
        }
    }
    public void PlayChestBombExplode()
    {
        if (SaveStatic.GetSound())
        {
            var n = chestBombExplode;
            PlaySound(n, true);
        }
    }
    /// <summary>
    /// Plays through the music channel so it can be stopped later by name.
    /// </summary>
    public void PlayEnergyBall()
    {
        if (SaveStatic.GetSound())
        {
            var n = energyBall;
            PlayMusic(n);
        }
    }

    /// <summary>
    /// Also gated on the sound setting, so turning sound off while it plays leaves it running.
    /// </summary>
    public void StopPlayEnergyBall()
    {
        if (SaveStatic.GetSound())
        {
            var n = energyBall;
            StopMusic(n);
        }
    }

    public void PlayChestExplode()
    {
        if (SaveStatic.GetSound())
        {
            var n = chestExplode;
            PlaySound(n, true);
        }
    }


    public void PlayTriggerSkill()
    {
        if (SaveStatic.GetSound())
        {
            var n = triggerSkill;
            PlaySound(n, true);
        }
    }
    public void PlayShoot()
    {
        if (SaveStatic.GetSound())
        {
            var n = shootSounds[UnityEngine.Random.Range(0, shootSounds.Length)];
            PlaySound(n, true);
        }
    }

    public void PlayEnemyDead()
    {
        if (SaveStatic.GetSound())
        {
            var n = enemyDead;
            PlaySound(n, true);
        }
    }

    public void PlayEnemyBeHit()
    {
        if (SaveStatic.GetSound())
        {
            var n = enemyBeHitSounds[UnityEngine.Random.Range(0, enemyBeHitSounds.Length)];
            PlaySound(n, true);
        }
    }
    public void PlayGetCoin()
    {
        if (SaveStatic.GetSound())
        {
            var n = coin;
            PlaySound(n, true);
        }
    }
    public void PlayGetCoins()
    {
        if (SaveStatic.GetSound())
        {
            var n = coins;
            PlaySound(n, true);
        }
    }
    public void PlayWin()
    {
        if (SaveStatic.GetSound())
        {
            var n = win;
            PlaySound(n, true);
        }
    }
    public void PlayLose()
    {
        if (SaveStatic.GetSound())
        {
            var n = lose;
            PlaySound(n, true);
        }
    }
    public void PlayShowPanel()
    {
        if (SaveStatic.GetSound())
        {
            var n = showPanel;
            PlaySound(n, true);
        }
    }
    private string bgmName = string.Empty;
    /// <summary>
    /// Music always starts; the music setting only sets its volume to 1 or 0, so it keeps playing
    /// while muted.
    /// </summary>
    public void PlayBGM()
    {
        var n = bgm;
        bgmName = bgm;
        PlayMusic(bgm);
        SetBGMVol(SaveStatic.GetBGM() ? 1 : 0);
    }

    public void PlayChest()
    {
        if (SaveStatic.GetSound())
        {
            var n = chest;
            PlaySound(n, true);
        }
    }

    public void PlayClick()
    {
        if (SaveStatic.GetSound())
        {
            var n = click;
            PlaySound(n, true);
        }

    }
    /// <summary>
    /// Finds sources by matching GameObject name to the music name, so it relies on the music
    /// source being named after its clip and only works after PlayBGM has set that name.
    /// </summary>
    public void SetBGMVol(float v)
    {
        AudioSource[] audios = GameObject.FindObjectsOfType<AudioSource>();

        for (int i = 0; i < audios.Length; i++)
        {
            if (audios[i].name.Equals(bgmName))
            {
                bgmVol = v;
                audios[i].volume = bgmVol;
            }
        }
    }
    /// <summary>
    /// Applies to every source whose name is not the music name, leaving music volume to SetBGMVol.
    /// </summary>
    public override void SetVol(float v)
    {
        AudioSource[] audios = GameObject.FindObjectsOfType<AudioSource>();

        for (int i = 0; i < audios.Length; i++)
        {
            if (!audios[i].name.Equals(bgmName))
            {
                audios[i].volume = v;
            }
        }
    }
}
