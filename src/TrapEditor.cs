/*
 * Turns every editor-built layout in basePatternObjectSet into a spawn template once, when the
 * scene starts. For each layout a parent is instantiated from the prefab that matches _trapType.
 * Each child of the layout is replaced by a marker cloned from prePatternObject, which keeps the
 * child's x, y, scale and rotation, gets a depth set by the child's kind, and records the pool
 * prefab name that kind maps to. The parent is renamed "Pre" plus the layout name, and that name
 * is also written to its PoolObject. The layouts themselves are only read, never changed.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class TrapEditor : MonoBehaviour
{
    #region Public Variables
    /// <summary>
    /// Selects which parent prefab every layout is wrapped in, so all layouts handled by one editor
    /// become the same kind of set.
    /// </summary>
    public TrapType _trapType = TrapType.Trap;
    /// <summary>
    /// Layouts to convert; only their direct children, not deeper descendants, become markers,
    /// because the foreach over a Transform walks one level.
    /// </summary>
    public GameObject[] basePatternObjectSet;
    /// <summary>
    /// Marker prefab cloned once per child; it must carry a PrePatternObject component, since that
    /// component is used below without a null check.
    /// </summary>
    public GameObject prePatternObject;
    /// <summary>
    /// Parent prefabs, one per TrapType; each must carry a PoolObject component, because its
    /// PrefabName is assigned without a null check.
    /// </summary>
    public GameObject preParentPatternObject;
    public GameObject preParentDropCoinObject;
    public GameObject preParentFeverPatternObject;
    public GameObject preParentMeteorPatternObject;
    #endregion

    #region Private Variables
    public List<PatternInfo> patternInfoList = new List<PatternInfo>();
    private GameObject trapSet;
    /// <summary>
    /// Kept as a field and never reset, so a child matching none of the component branches below
    /// reuses the depth of the previous child, or 0 for the very first.
    /// </summary>
    private float zPosition = 0f;
    #endregion

    private void Start()
    {
        // One parent per layout, so n layouts yield n templates, each filled with that layout's
        // children.
        for (int i = 0; i < basePatternObjectSet.Length; i++)
        {
            // Every parent is placed at the origin, so the world positions given to markers below
            // are also their positions relative to the parent.
            if (_trapType == TrapType.Trap)
            {
                trapSet = Instantiate(preParentPatternObject, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
            }
            else if (_trapType == TrapType.DropCoin)
            {
                trapSet = Instantiate(preParentDropCoinObject, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
            }
            else if (_trapType == TrapType.Fever)
            {
                trapSet = Instantiate(preParentFeverPatternObject, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
            }
            else if (_trapType == TrapType.Meteor)
            {
                trapSet = Instantiate(preParentMeteorPatternObject, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
            }
            // Activated explicitly so the copy is live even when the parent prefab is saved
            // inactive.
            trapSet.SetActive(true);
            // For a layout named Pattern_3 the parent becomes "PrePattern_3", replacing the
            // "(Clone)" name from Instantiate, and the same string is stored as the PoolObject's
            // PrefabName.
            trapSet.name = string.Format("Pre{0}", basePatternObjectSet[i].name);
            PoolObject poolObject = trapSet.GetComponent<PoolObject>();
            poolObject.PrefabName = trapSet.name;
            foreach (Transform childTransform in basePatternObjectSet[i].transform)
            {
                // Stays empty when a recognized component holds an enum value with no branch here,
                // and the marker then records an empty prefab name.
                string objectName = string.Empty;
                // Components are tested in this order and the first match wins, so fever item
                // boxes are classed before plain item boxes, and a child carrying several of these
                // kinds is classed by the earliest.
                if (childTransform.GetComponent<CoinPatternObject>() != null)
                {
                    if (childTransform.GetComponent<CoinPatternObject>()._coinObjectType == CoinBasePatternObject.CoinObjectType.BronzeCoin)
                    {
                        objectName = "Coin_bronze";
                    }
                    else if(childTransform.GetComponent<CoinPatternObject>()._coinObjectType == CoinBasePatternObject.CoinObjectType.SilverCoin)
                    {
                        objectName = "Coin_silver";
                    }
                    else if (childTransform.GetComponent<CoinPatternObject>()._coinObjectType == CoinBasePatternObject.CoinObjectType.GoldCoin)
                    {
                        objectName = "Coin_gold";
                    }
                    else if (childTransform.GetComponent<CoinPatternObject>()._coinObjectType == CoinBasePatternObject.CoinObjectType.KingCoin)
                    {
                        objectName = "Coin_king";
                    }
                    else if (childTransform.GetComponent<CoinPatternObject>()._coinObjectType == CoinBasePatternObject.CoinObjectType.UpgradeStone)
                    {
                        objectName = "Coin_upgradeStone";
                    }
                    // Depth per kind: holes 0, coins -0.00001, traps and meteors -0.00002, enemies
                    // -0.00003, item boxes -0.00004, so overlapping kinds never share the same z.
                    zPosition = -0.00001f;
                }
                else if (childTransform.GetComponent<TrapExplosionPatternObject>() != null)
                {
                    if (childTransform.GetComponent<TrapExplosionPatternObject>()._trapObjectType == TrapBasePatternObject.TrapObjectType.Trap_0)
                    {
                        objectName = "Trap_0";
                    }
                    else if (childTransform.GetComponent<TrapExplosionPatternObject>()._trapObjectType == TrapBasePatternObject.TrapObjectType.Trap_1)
                    {
                        objectName = "Trap_1";
                    }
                    else if (childTransform.GetComponent<TrapExplosionPatternObject>()._trapObjectType == TrapBasePatternObject.TrapObjectType.Trap_2)
                    {
                        objectName = "Trap_2";
                    }
                    else if (childTransform.GetComponent<TrapExplosionPatternObject>()._trapObjectType == TrapBasePatternObject.TrapObjectType.Trap_3)
                    {
                        objectName = "Trap_3";
                    }
                    else if (childTransform.GetComponent<TrapExplosionPatternObject>()._trapObjectType == TrapBasePatternObject.TrapObjectType.Trap_4)
                    {
                        objectName = "Trap_4";
                    }
                    else if (childTransform.GetComponent<TrapExplosionPatternObject>()._trapObjectType == TrapBasePatternObject.TrapObjectType.Trap_5)
                    {
                        objectName = "Trap_5";
                    }
                    else if (childTransform.GetComponent<TrapExplosionPatternObject>()._trapObjectType == TrapBasePatternObject.TrapObjectType.Trap_6)
                    {
                        objectName = "Trap_6";
                    }
                    zPosition = -0.00002f;
                }
                else if (childTransform.GetComponent<ItemFeverPatternObejct>() != null)
                {
                    if (childTransform.GetComponent<ItemFeverPatternObejct>()._itemObjectType == ItemBasePatternObejct.ItemObjectType.FeverItem1)
                    {
                        objectName = "FeverItemBox1";
                    }
                    else if (childTransform.GetComponent<ItemFeverPatternObejct>()._itemObjectType == ItemBasePatternObejct.ItemObjectType.FeverItem2)
                    {
                        objectName = "FeverItemBox2";
                    }
                    else if (childTransform.GetComponent<ItemFeverPatternObejct>()._itemObjectType == ItemBasePatternObejct.ItemObjectType.FeverItem3)
                    {
                        objectName = "FeverItemBox3";
                    }
                    else if (childTransform.GetComponent<ItemFeverPatternObejct>()._itemObjectType == ItemBasePatternObejct.ItemObjectType.RandomFeverItem)
                    {
                        objectName = "FeverItemBox";
                    }
                    zPosition = -0.00004f;
                }
                else if (childTransform.GetComponent<ItemPatternObejct>() != null)
                {
                    if (childTransform.GetComponent<ItemPatternObejct>()._itemObjectType == ItemBasePatternObejct.ItemObjectType.HealthItemBox)
                    {
                        objectName = "HealthItemBox";
                    }
                    else if (childTransform.GetComponent<ItemPatternObejct>()._itemObjectType == ItemBasePatternObejct.ItemObjectType.RandomItemBox)
                    {
                        objectName = "RandomItemBox";
                    }
                    zPosition = -0.00004f;
                }
                else if (childTransform.GetComponent<HolePatternObject>() != null)
                {
                    if (childTransform.GetComponent<HolePatternObject>()._holeObjectType == HolePatternObject.HoleObjectType.Hole_Big)
                    {
                        objectName = "TRAP_HOLE_Big";
                    }
                    else if (childTransform.GetComponent<HolePatternObject>()._holeObjectType == HolePatternObject.HoleObjectType.Hole_Normal)
                    {
                        objectName = "TRAP_HOLE";
                    }
                    else if (childTransform.GetComponent<HolePatternObject>()._holeObjectType == HolePatternObject.HoleObjectType.Hole_Mini)
                    {
                        objectName = "TRAP_HOLE_Mini";
                    }
                    zPosition = 0f;
                }
                else if (childTransform.GetComponent<MeteorPatternObject>() != null)
                {
                    objectName = "MeteorPatternObject";
                    zPosition = -0.00002f;
                }
                else if (childTransform.GetComponent<Enemy1Object>() != null)
                {
                    objectName = "Enemy1Character";
                    zPosition = -0.00003f;
                }
                else if (childTransform.GetComponent<Enemy2Object>() != null)
                {
                    objectName = "Enemy2Character";
                    zPosition = -0.00003f;
                }
                GameObject _preGO = prePatternObject;
                // The marker takes the child's world x and y but the kind's depth instead of the
                // child's own z.
                GameObject newPreGO = Instantiate(_preGO, new Vector3(childTransform.position.x, childTransform.position.y, zPosition), Quaternion.identity) as GameObject;
                newPreGO.transform.localScale = childTransform.localScale;
                newPreGO.transform.rotation = childTransform.rotation;
                // A child scaled to exactly zero on all three axes is named "Point" in the
                // hierarchy, yet its prefebName below still holds the kind's pool name.
                if (childTransform.localScale.x == 0f && childTransform.localScale.y == 0f && childTransform.localScale.z == 0f)
                {
                    newPreGO.name = "Point";
                }
                else
                {
                    newPreGO.name = objectName;
                }
                // Assigning the parent keeps the world position, and since the parent sits at the
                // origin the local position comes out the same.
                newPreGO.transform.parent = trapSet.transform;
                PrePatternObject _pgo = newPreGO.GetComponent<PrePatternObject>();
                _pgo.prefebName = objectName;
                // Only the two enemy kinds are switched to ENEMY; every other marker keeps the
                // pattern type its prefab already has.
                if (childTransform.GetComponent<Enemy1Object>() != null || childTransform.GetComponent<Enemy2Object>() != null)
                {
                    _pgo.patternObjectType = PatternObject.PatternObjectType.ENEMY;
                }
            }
        }
    }

    private void Update()
    {
    }

    #region Enums
    public enum TrapType
    {
        Trap,
        DropCoin,
        Fever,
        Meteor
    }
    #endregion

    #region Local Class
    /// <summary>
    /// Pairs an index with an object name; sequential layout keeps the two backing fields in
    /// declared order in memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PatternInfo
    {
        public int index { get; set; }
        public string objectName { get; set; }
    }
    #endregion
}
