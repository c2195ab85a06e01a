/*
 * Drives a thrown or fired explosive. Init(float) and InitAndLook push it with physics force,
 * while the other Init overloads move it in Update from a start point to a destination: straight
 * for rockets, in an arc otherwise. On a trigger contact it passes TriggerResult to a child
 * BombChecker, which gathers nearby targets and calls back with them. The bomb then spawns its
 * effect, damages each target, shakes the camera and destroys itself; InitData also schedules
 * destruction after LifeTime seconds.
 */
using System.Collections.Generic;
using UnityEngine;

///<summary>
///  The type Bomb
///</summary>
public class Bomb : MonoBehaviour {
  public GameObject ExplosionEffect;
  public int LifeTime = 3;

  private float damage;
  /// <summary>
  /// Found in InitData, so it stays null and contacts are ignored until some Init overload has run.
  /// </summary>
  private BombChecker bombChecker;
  private float velocityMultiple;
  private float offY;
  private Transform model;
  private bool isEnemyUse;
  private bool isRPG;
  private bool isMove;
  private float markTime;
  private Vector3 startPoint;
  private Vector3 destinationPoint;

  private void Awake() {
    model = transform.FindChild("Grenade");
  }

  public void InitAndLook(float damage, Vector3 destination) {
    transform.LookAt(destination);
    Init(damage);
  }

  /// <summary>
  ///   Init the specified start, end and damage.
  /// </summary>
  public void Init(Vector3 start, Vector3 end, float damage) {
    this.damage = damage;
    startPoint = start;
    destinationPoint = end;
    velocityMultiple = 1f;
    markTime = Time.time;
    isMove = true;
    InitData();
  }

  public void Init(float damage) {
    this.damage = damage;
    isEnemyUse = false;
    rigidbody.AddForce(transform.forward * 1000);
    InitData();
  }

  public void Init(float damage, bool isRPG, Vector3 destinationPoint, float velocityMultiple = 1) {
    this.damage = damage;
    this.isRPG = isRPG;
    startPoint = transform.position;
    this.destinationPoint = destinationPoint;
    this.isEnemyUse = true;
    this.velocityMultiple = velocityMultiple;
    markTime = Time.time;
    isMove = true;
    InitData();
  }

  private void InitData() {
    bombChecker = transform.FindChild("BombChecker").GetComponent<BombChecker>();
    Destroy(gameObject, LifeTime);
  }

  // Update is called once per frame
  void Update() {
    if (isMove) {
      if (isRPG) {
        // Lerp clamps its factor to 0..1, so the bomb reaches destinationPoint after
        // 1/velocityMultiple seconds and then stays there; with velocityMultiple 2 that takes 0.5
        // s.
        transform.position = Vector3.Lerp(startPoint, destinationPoint, (Time.time - markTime) * velocityMultiple);
      } else {
        // Adds a sine arc of height 3 on top of the straight path: at factor 0.5 it is sin(π/2)*3
        // = 3 units up, and zero at both ends.
        offY = Mathf.Sin(Mathf.Lerp(0, Mathf.PI, (Time.time - markTime) * velocityMultiple)) * 3;
        transform.position = Vector3.Lerp(startPoint, destinationPoint, (Time.time - markTime) * velocityMultiple) + new Vector3(0, offY, 0);
        model.Rotate(Vector3.left, -10, Space.World);
      }
    }
  }

  /// <summary>
  ///   Raises the trigger enter event.
  /// </summary>
  /// <param name="collider">Collider.</param>
  void OnTriggerEnter(Collider collider) {
    if (bombChecker != null) {
      // Contacts on layer 17 are ignored for enemy-fired bombs, and on layer 19 for player bombs.
      if (isEnemyUse && collider.gameObject.layer == 17 || !isEnemyUse && collider.gameObject.layer == 19) {
        return;
      }
      bombChecker.Init(isEnemyUse, new BombChecker.OnResult(TriggerResult));
    }
  }

  /// <summary>
  ///   Triggers the result.
  /// </summary>
  /// <param name="items">Items.</param>
  void TriggerResult(List<GameObject> items) {
    CreateParticle();
    for (var i = 0; i < items.Count; i++) {
      // Entries can be null when their object was destroyed while the checker was collecting.
      if (items[i] != null) {
        var bulletHiter = items[i].GetComponent<AS_BulletHiter>();
        var playerBody = items[i].GetComponent<PlayerBody>();
        if (bulletHiter != null) {
          var ray = new Ray(transform.position, bulletHiter.transform.position - transform.position);
          RaycastHit hit;
          // Casts toward the target against layer 17 only, up to 100 units; OnHit is called only
          // when that ray hits something, and it gets that hit.
          var isHit = Physics.Raycast(ray, out hit, 100f, 1 << 17);
          if (isHit) {
            bulletHiter.OnHit(ray, hit, damage, true, true);
          }
        } else if (playerBody != null) {
          playerBody.ApplyDamage(damage);
        }
      }
    }
    CameraController.Shake();
    Destroy(gameObject);
  }


  /// <summary>
  ///   Creates the particle.
  /// </summary>
  void CreateParticle() {
    if (ExplosionEffect) {
      GameObject explosion = (GameObject)Instantiate(ExplosionEffect, transform.position, Quaternion.identity);
      Destroy(explosion, 2f);
    }
  }
}
