/*
 * Asks the shared PoolManager singleton for object pools once, in Awake, for every prefab slot set
 * in the Inspector. Each slot is either one prefab or an array of prefabs, paired with an int
 * count. A slot is skipped when its prefab is unassigned, its array is empty, or its count is zero
 * or negative. For array slots the same count is passed once per element, so every prefab in the
 * array asks for the same pool size. Three slots pass two more arguments, true and the count
 * again, and all others use the two-argument call.
 */
using UnityEngine;

/// <summary>
/// Keeps no runtime state beyond the Inspector values, and this class reads its fields only during
/// Awake.
/// </summary>
public class DHCreatePoolManager : MonoBehaviour
{
    public GameObject[] dropCoinObjectSet;//일반 동전 생산 오브젝트
    /// <summary>
    /// Shared by every element of dropCoinObjectSet. With two prefabs and a value of 8, Awake makes
    /// two calls, each passing 8.
    /// </summary>
    public int dropCoinObjectSetCreateNumber;//일반 동전 생산 오브젝트 생성수
    public GameObject[] coinMagnetSpriteObject;
    public int coinMagnetSpriteObjectCreateNumber;
    public GameObject enemy3SpriteObject;
    /// <summary>
    /// This count is passed twice in Awake: once as the size, and again as the last of four
    /// arguments after true.
    /// </summary>
    public int enemy3SpriteObjectCreateNumber;
    public GameObject[] enemyBulletSpriteObject;
    public int enemyBulletSpriteObjectCreateNumber;
    public GameObject[] itemIconObject;
    public int itemIconObjectCreateNumber;
    public GameObject bossWarningSpriteObject;
    public int bossWarningSpriteObjectCreateNumber;
    public GameObject[] bossEnemyObject;
    public int bossEnemyObjectCreateNumber;
    /// <summary>
    /// This slot and the next fire bullet slot are the only boss slots sent with the extra true and
    /// count arguments. The plain boss bullet slots below use the two-argument call.
    /// </summary>
    public GameObject BossEnemyFireBulletSpriteObject;
    public int BossEnemyFireBulletSpriteObjectCreateNumber;
    public GameObject BossEnemyFireBulletSpriteObject2;
    public int BossEnemyFireBulletSpriteObject2CreateNumber;
    public GameObject BossEnemyBulletSpriteObject;
    public int BossEnemyBulletSpriteObjectCreateNumber;
    public GameObject BossEnemyBulletSpriteObject2;
    public int BossEnemyBulletSpriteObject2CreateNumber;
    public GameObject BossEnemyBulletSpriteObject3;
    public int BossEnemyBulletSpriteObject3CreateNumber;
    public GameObject[] bossEnemyEffectObjects;
    public int bossEnemyEffectObjectsCreateNumber;
    public GameObject[] EffectObjects;
    public int EffectObjectsCreateNumber;
    public GameObject characterJump2SpriteObject;
    public int characterJump2SpriteObjectCreateNumber;
    public GameObject characterShadowObject;
    public int characterShadowObjectCreateNumber;
    public GameObject bossEnemyShadowObject;
    public int bossEnemyShadowObjectCreateNumber;
    public GameObject ScoreTextMeshObject;
    public int ScoreTextMeshObjectCreateNumber;
    public GameObject[] meteorBulletObject;
    public int meteorBulletObjectCreateNumber;
    public GameObject[] trapBulletObject;
    public int trapBulletObjectCreateNumber;

    /// <summary>
    /// The fields from here down are handled after the trap bullet pools in Awake, in the order
    /// they are declared.
    /// </summary>
    public GameObject[] fxObject;
    public int fxObjectCreateNumber;
    public GameObject[] CoinObject;
    public int CoinObjectCreateNumber;
    public GameObject coinKingObject;
    public int coinKingObjectCreateNumber;
    public GameObject upgradeStoneObject;
    public int upgradeStoneObjectCreateNumber;
    public GameObject[] trapObject;
    public int trapObjectCreateNumber;
    public GameObject[] holeObject;
    public int holeObjectCreateNumber;
    public GameObject meteorObject;
    public int meteorObjectCreateNumber;
    public GameObject[] enemyObject;
    public int enemyObjectCreateNumber;
    public GameObject[] feverObject;
    public int feverObjectCreateNumber;
    public GameObject healObject;
    public int healObjectCreateNumber;
    public GameObject randomBoxObject;
    public int randomBoxObjectCreateNumber;


    /// <summary>
    /// Running in Awake means that for objects active at scene load, every pool request is issued
    /// before any Start method in the scene runs.
    /// </summary>
    private void Awake()
    {
        // Array slots are tested by Length only, so the array itself must be non-null when Awake
        // runs. A null array would throw here before any later slot is handled.
        if (dropCoinObjectSet.Length > 0 && dropCoinObjectSetCreateNumber > 0)
        {
            for (int i = 0; i < dropCoinObjectSet.Length; i++)
            {
                // Each element is passed with the full shared count, so the count applies per
                // prefab and is not a total split across the array.
                MonoSingleton<PoolManager>.instance.CreatePrefabPool(dropCoinObjectSet[i], dropCoinObjectSetCreateNumber);
            }
        }        
        if (coinMagnetSpriteObject.Length > 0 && coinMagnetSpriteObjectCreateNumber > 0)
        {
            for (int i = 0; i < coinMagnetSpriteObject.Length; i++)
            {
                MonoSingleton<PoolManager>.instance.CreatePrefabPool(coinMagnetSpriteObject[i], coinMagnetSpriteObjectCreateNumber);
            }
        }
        // Single-prefab slots use Unity's overloaded != null, so an unassigned or missing
        // Inspector reference skips the call.
        if (enemy3SpriteObject != null && enemy3SpriteObjectCreateNumber > 0)
        {
            // Unlike most calls here, this one adds true and repeats the count as a fourth
            // argument. The two boss fire bullet slots do the same.
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(enemy3SpriteObject, enemy3SpriteObjectCreateNumber,true, enemy3SpriteObjectCreateNumber);
        }
        if (enemyBulletSpriteObject.Length > 0 && enemyBulletSpriteObjectCreateNumber > 0)
        {
            for (int i = 0; i < enemyBulletSpriteObject.Length; i++)
            {
                MonoSingleton<PoolManager>.instance.CreatePrefabPool(enemyBulletSpriteObject[i], enemyBulletSpriteObjectCreateNumber);
            }
        }
        if (itemIconObject.Length > 0 && itemIconObjectCreateNumber > 0)
        {
            for (int i = 0; i < itemIconObject.Length; i++)
            {
                MonoSingleton<PoolManager>.instance.CreatePrefabPool(itemIconObject[i], itemIconObjectCreateNumber);
            }
        }
       
        if (bossWarningSpriteObject != null && bossWarningSpriteObjectCreateNumber > 0)
        {
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(bossWarningSpriteObject,  bossWarningSpriteObjectCreateNumber);
        }
        // Each boss variant gets its own call with bossEnemyObjectCreateNumber. For example, three
        // bosses with a count of 1 give three calls, each passing 1.
        if (bossEnemyObject.Length > 0 && bossEnemyObjectCreateNumber > 0)
        {
            for (int i = 0; i < bossEnemyObject.Length; i++)
            {
                MonoSingleton<PoolManager>.instance.CreatePrefabPool(bossEnemyObject[i], bossEnemyObjectCreateNumber);
            }
        }
        if (BossEnemyFireBulletSpriteObject != null && BossEnemyFireBulletSpriteObjectCreateNumber > 0)
        {
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(BossEnemyFireBulletSpriteObject, BossEnemyFireBulletSpriteObjectCreateNumber,true,BossEnemyFireBulletSpriteObjectCreateNumber);
        }
        if (BossEnemyFireBulletSpriteObject2 != null && BossEnemyFireBulletSpriteObject2CreateNumber > 0)
        {
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(BossEnemyFireBulletSpriteObject2, BossEnemyFireBulletSpriteObject2CreateNumber,true, BossEnemyFireBulletSpriteObject2CreateNumber);
        }
        // The three plain boss bullet slots pass only the prefab and count, without the true flag
        // used by the fire bullet slots above.
        if (BossEnemyBulletSpriteObject != null && BossEnemyBulletSpriteObjectCreateNumber > 0)
        {
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(BossEnemyBulletSpriteObject, BossEnemyBulletSpriteObjectCreateNumber);
        }
        if (BossEnemyBulletSpriteObject2 != null && BossEnemyBulletSpriteObject2CreateNumber > 0)
        {
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(BossEnemyBulletSpriteObject2, BossEnemyBulletSpriteObject2CreateNumber);
        }
        if (BossEnemyBulletSpriteObject3 != null && BossEnemyBulletSpriteObject3CreateNumber > 0)
        {
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(BossEnemyBulletSpriteObject3, BossEnemyBulletSpriteObject3CreateNumber);
        }
        // Boss effects and the general effects below are separate arrays with separate counts, so
        // changing one count does not change the other set's requested sizes.
        if (bossEnemyEffectObjects.Length > 0 && bossEnemyEffectObjectsCreateNumber > 0)
        {
            for(int i = 0; i < bossEnemyEffectObjects.Length; i++)
            {
                MonoSingleton<PoolManager>.instance.CreatePrefabPool(bossEnemyEffectObjects[i], bossEnemyEffectObjectsCreateNumber);
            }
        }
        if (EffectObjects.Length > 0 && EffectObjectsCreateNumber > 0)
        {
            for (int i = 0; i < EffectObjects.Length; i++)
            {
                MonoSingleton<PoolManager>.instance.CreatePrefabPool(EffectObjects[i], EffectObjectsCreateNumber);
            }
        }
       
        if (characterJump2SpriteObject != null && characterJump2SpriteObjectCreateNumber > 0)
        {
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(characterJump2SpriteObject, characterJump2SpriteObjectCreateNumber);
        }
        if (characterShadowObject != null && characterShadowObjectCreateNumber > 0)
        {
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(characterShadowObject, characterShadowObjectCreateNumber);
        }
        if (bossEnemyShadowObject != null && bossEnemyShadowObjectCreateNumber > 0)
        {
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(bossEnemyShadowObject, bossEnemyShadowObjectCreateNumber);
        }
        if (ScoreTextMeshObject != null && ScoreTextMeshObjectCreateNumber > 0)
        {
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(ScoreTextMeshObject,ScoreTextMeshObjectCreateNumber);
        }
       if (meteorBulletObject.Length > 0 && meteorBulletObjectCreateNumber > 0)
        {
            for (int i = 0; i < meteorBulletObject.Length; i++)
            {
                MonoSingleton<PoolManager>.instance.CreatePrefabPool(meteorBulletObject[i], meteorBulletObjectCreateNumber);
            }
        }
        if (trapBulletObject.Length > 0 && trapBulletObjectCreateNumber > 0)
        {
            for (int i = 0; i < trapBulletObject.Length; i++)
            {
                MonoSingleton<PoolManager>.instance.CreatePrefabPool(trapBulletObject[i], trapBulletObjectCreateNumber);
            }
        }

       
       if (fxObject.Length > 0 && fxObjectCreateNumber > 0)
        {
            for (int i = 0; i < fxObject.Length; i++)
            {
                MonoSingleton<PoolManager>.instance.CreatePrefabPool(fxObject[i], fxObjectCreateNumber);
            }
        }
       // CoinObject is a different array from dropCoinObjectSet, which is handled first. Both are
       // pooled, each with its own count.
       if (CoinObject.Length > 0 && CoinObjectCreateNumber > 0)
        {
            for (int i = 0; i < CoinObject.Length; i++)
            {
                MonoSingleton<PoolManager>.instance.CreatePrefabPool(CoinObject[i], CoinObjectCreateNumber);
            }
        }
        if (coinKingObject != null && coinKingObjectCreateNumber > 0)
        {
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(coinKingObject, coinKingObjectCreateNumber);
        }
        if (upgradeStoneObject != null && upgradeStoneObjectCreateNumber > 0)
        {
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(upgradeStoneObject, upgradeStoneObjectCreateNumber);
        }
        // Trap prefabs are pooled separately from the trap bullet prefabs handled earlier, and
        // each set uses its own count.
        if (trapObject.Length > 0 && trapObjectCreateNumber>0)
        {
            for (int i = 0; i < trapObject.Length; i++)
            {
                MonoSingleton<PoolManager>.instance.CreatePrefabPool(trapObject[i], trapObjectCreateNumber);
            }
        }
        if (holeObject.Length > 0 && holeObjectCreateNumber > 0)
        {
            for (int i = 0; i < holeObject.Length; i++)
            {
                MonoSingleton<PoolManager>.instance.CreatePrefabPool(holeObject[i], holeObjectCreateNumber);
            }
        }
        if (meteorObject != null && meteorObjectCreateNumber > 0)
        {
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(meteorObject, meteorObjectCreateNumber);
        }
        // Enemy prefabs in this array use enemyObjectCreateNumber with the two-argument call,
        // unlike the single enemy3 sprite slot.
        if (enemyObject.Length > 0 && enemyObjectCreateNumber > 0)
        {
            for (int i = 0; i < enemyObject.Length; i++)
            {
                MonoSingleton<PoolManager>.instance.CreatePrefabPool(enemyObject[i], enemyObjectCreateNumber);
            }
        }
        if (feverObject.Length > 0 && feverObjectCreateNumber > 0)
        {
            for (int i = 0; i < feverObject.Length; i++)
            {
                MonoSingleton<PoolManager>.instance.CreatePrefabPool(feverObject[i], feverObjectCreateNumber);
            }
        }
        if (healObject != null && healObjectCreateNumber > 0)
        {
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(healObject, healObjectCreateNumber);
        }
        // This is the last slot handled. If any earlier CreatePrefabPool call throws, Awake stops
        // there, and this pool and every other later pool are never requested.
        if (randomBoxObject != null && randomBoxObjectCreateNumber > 0)
        {
            MonoSingleton<PoolManager>.instance.CreatePrefabPool(randomBoxObject,randomBoxObjectCreateNumber);
        }
    }
    // Use this for initialization
    void Start()
    {

    }

}
