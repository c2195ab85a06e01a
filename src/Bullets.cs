/*
 * Moves a bullet at 100 units per second along its facing via its rigidbody, and removes it after
 * one second or once FixedUpdate finds it within 1 unit of its destination.
 */
using UnityEngine;

///<summary>
///  The type Bullets
///</summary>
public class Bullets : MonoBehaviour {
  private Vector3 destination;
  private int Spread = 100;

  void FixedUpdate() {
    if (Vector3.Distance(transform.position, destination) <= 1f) {
        Destroy(gameObject);
    }
  }

  public void Init() {
    InitData();
  }

  /// <summary>
  ///   Init the specified destination.
  /// </summary>
  /// <param name="destination">Destination</param>
  public void Init(Vector3 destination, bool isEnemy = false) {
    if (isEnemy) {
      // Enemy shots get a random offset of up to 0.1 units per axis, because integer Range(-100,
      // 100) yields -100..99, scaled by 0.001.
      destination += new Vector3(Random.Range(-Spread, Spread), Random.Range(-Spread, Spread), Random.Range(-Spread, Spread)) * 0.001f;
    }
    transform.LookAt(destination);
    this.destination = destination;
    InitData();
  }

  void InitData() {
    rigidbody.velocity = transform.forward * 100;
    Destroy(gameObject, 1);
  }
}
