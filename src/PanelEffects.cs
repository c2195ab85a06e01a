/*
 * Spawns prefabs from "Effects/" plus the EffectType name under the UpgradeParent child found in
 * Awake.
 */
using UnityEngine;

public class PanelEffects : MonoBehaviour 
{
    private GameObject upgradeParent;

    private void Awake()
    {
        upgradeParent = transform.FindChild("UpgradeParent").gameObject;
    }

    public void CreateEffect(EffectType type)
    {
        GameTools.Create("Effects/" + type, upgradeParent);
    }
}
