/*
 * Spawns colored sprites through GamePool, which is constructed with the sprite prefab name. Each
 * sprite flies along a Bezier path from its spawn point to toPos, and cb is passed to the fly
 * component as its destroy action. Starts are staggered by i * 0.1 seconds, so num 3 gives delays
 * of 0, 0.1 and 0.2. The static Unspawn hides GamePool's version and supplies this pool's name.
 */
using System;
using PririTo;
using UnityEngine;

//精灵颜色 
public class SpriteFactory : GamePool
{
    private const string SPRITE_PREFAB_NAME = "colorSprite";
    private GameObject redPfb;
    private GameObject bluePfb;
    private GameObject yellowPfb;

    public SpriteFactory():base(SPRITE_PREFAB_NAME, eAssetType.Prefab)
    {
        redPfb = Mgr.assetMgr.LoadFromResource<GameObject>
            (eAssetType.Prefab, SPRITE_PREFAB_NAME);
    }

    public void Create(Transform p, eColor color, Vector3 fromPos, Vector3 toPos, int num, Action<Transform> cb)
    {
        for (int i = 0; i < num; i++)
        {
            Transform sprite = Get(p, fromPos);
            GameObject spriteGo =sprite.gameObject;
            spriteGo.GetMissingComponent<SpriteCom>().SetColor(color);
            var bezier = spriteGo.GetMissingComponent<BezierFlyCom>();
            bezier.Reset();
            bezier.autoDestroy = false;
            bezier.LocalFlyTo(i * 0.1f , toPos, 1, 50, disableOnFinish: true, destroyAction:cb);
        }
    }

    public static new void Unspawn(Transform t)
    {
        GamePool.Unspawn(t, SPRITE_PREFAB_NAME);
    }
}
