/*
 * Missile launcher power-up: activate opens the launcher and shows a reticule, Update raycasts
 * from raycastPoint while it is active to track the aim point, and shootOneMissile fires one
 * missile toward that point and then closes the launcher. Firing also needs fullyOpened, which
 * only the opening animation's event sets, so a press before the launcher has finished opening
 * does nothing. The close animation's event then calls onDeactivateCallback, which lets the
 * manager accept another power-up.
 */
using System;
using UnityEngine;

public class PowerUpMissileLauncher : PowerUp {
    public GameObject misslePrefab;
    private Animator anim;
    public Transform firePoint;
    public Transform raycastPoint;
    public SegmentManager myManager;
    public LayerMask ignoreLayer;
    public GameObject explosionPrefab;
    private Vector3 hitPoint;

    public AudioSource servo;
    public AudioClip servoClip;

    public Action<Vector3> onRayCastCallback = (Vector3 point) => { };
    public Action<bool> onReticuleSetActive = (bool isActive) => { };
    private bool fullyOpened = false;

    private void Awake() {
        anim = GetComponent<Animator>();
    }

    private void Update() {
        // Only hits on these three layers count as aim points; when nothing is hit, hitPoint keeps
        // its previous value.
        int layerMask = LayerMask.GetMask(new string[] { "Player", "Follower", "WorldStaticColliders" } );
        RaycastHit hit;
        if(isActive && Physics.Raycast(
            raycastPoint.position, 
            raycastPoint.forward,
            out hit, 
            100000, 
            layerMask)) {
                hitPoint = hit.point;
                onRayCastCallback(hit.point);
        }
    }

    public override void activate() {
        if(isActive) {
            return;
        }
        onReticuleSetActive(true);
        isActive = true;
        anim.SetBool("Activate", true);
        firePoint.gameObject.SetActive(true);

        servo.PlayOneShot(servoClip);
    }

    public override void deactivate() {
        if(!isActive) {
            return;
        }
        fullyOpened = false;
        onReticuleSetActive(false);
        anim.SetBool("Activate", false);
        isActive = false;
        // Turns back on the animator that was paused at full opening, so the close animation can
        // play.
        anim.enabled = true;
        servo.PlayOneShot(servoClip);
    }

    // Animation Event: MissileLauncherClose
    public void onCloseLauncherEnd() {
        onDeactivateCallback();
    }

    // Animation Event: idle start, at end of launcher opening
    public void onPauseAnimationEvent() {
        if(isActive) {
            // Freezing the animator holds the launcher open until deactivate turns it back on.
            anim.enabled = false;
            fullyOpened = true;
        }
    }

    public void shootOneMissile(float relativeSpeed = 1) {
        if(!isActive || !fullyOpened) {
            return;
        }

        firePoint.gameObject.SetActive(false);
        // A zero hitPoint means no aim point was recorded, so the missile flies along
        // raycastPoint's forward instead.
        Vector3 fwd = hitPoint == Vector3.zero ? raycastPoint.transform.forward : (hitPoint - firePoint.transform.position).normalized;
        var missileGo = spawnMissile(fwd);
        var missile = missileGo.GetComponent<PowerUpMissile>();
        missile.actorId = myManager.photonView.Owner.UserId;
        missile.myManager = myManager;
        missile.onCollisionCallback = createExplosion;

        if(hitPoint != Vector3.zero) {
            missileGo.transform.rotation = Quaternion.LookRotation(fwd, Vector3.up);
        }
        addForce(missileGo, fwd, relativeSpeed);
        deactivate();
    }

    public void createExplosion(Vector3 position) {
        var exp = Instantiate(explosionPrefab, position, Quaternion.LookRotation(Vector3.forward, Vector3.up));
        Destroy(exp, 10);
    }

    private GameObject spawnMissile(Vector3 fwd) {
        var missile = Instantiate(misslePrefab, firePoint.position, firePoint.rotation);
        missile.SetActive(true);
        missile.transform.rotation = Quaternion.LookRotation(Vector3.down, fwd);
        return missile;
    }
    
    private void addForce(GameObject missile, Vector3 fwd, float relativeSpeed = 1) {
        var rigidbody = missile.GetComponent<Rigidbody>();
        rigidbody.useGravity = false;
        // Speed is four times the shooter's speed but never below 100: at speed 30 the missile
        // gets 120, and at speed 10 it gets 100.
        rigidbody.AddForce(fwd * Mathf.Max(relativeSpeed * 4, 100), ForceMode.VelocityChange);
    }

}
