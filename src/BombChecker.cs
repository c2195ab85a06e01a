using System.Collections.Generic;
using UnityEngine;

///<summary>
///  The type BombChecker
///</summary>
public class BombChecker : MonoBehaviour {
  private string triggerTag;
  private List<GameObject> colliders = new List<GameObject>();
  private SphereCollider sphereCollider;
  private OnResult onResult;

  public delegate void OnResult(List<GameObject> items);

  void Awake() {
    sphereCollider = GetComponent<SphereCollider>();
  }

  /// <summary>
  ///   Raises the trigger stay event.
  /// </summary>
  /// <param name="collider">Collider.</param>
  void OnTriggerStay(Collider collider) {
    // "Metal" objects are collected for either side, on top of the opposing tag.
    if (collider.tag == triggerTag || collider.tag == "Metal") {
      // OnTriggerStay fires every physics step, so the check keeps each object in the list once.
      if (!colliders.Contains(collider.gameObject)) {
        colliders.Add(collider.gameObject);
      }
    }
  }

  /// <summary>
  ///   Raises the enable event.
  /// </summary>
  void OnEnable() {
    // The checker collects for 0.1 s after being enabled, then OnDestroy hands over the list.
    Destroy(gameObject, 0.1f);
  }

  /// <summary>
  ///   Raises the destroy event.
  /// </summary>
  void OnDestroy() {
    if (onResult != null) {
      onResult(colliders);
    }
  }

  /// <summary>
  ///   Init the specified isEnemyUse and or.
  /// </summary>
  /// <param name="isEnemyUse">Is enemy use</param>
  /// <param name="or">Or</param>
  public void Init(bool isEnemyUse, OnResult or) {
    triggerTag = isEnemyUse ? "Player" : "Enemy";
    onResult = or;
    gameObject.SetActive(true);
    // Enemy bombs hit within 1.5 units, player bombs within 8.
    sphereCollider.radius = isEnemyUse ? 1.5f : 8f;
  }
}
