/*
 * Drives one tower: before placement it tracks the mouse in world space, and once placed it fires
 * every shotInterval seconds at the nearest object tagged enemy within shotRange, tweening a
 * bullet there and applying damage on arrival. Awake finds the game script on the object named
 * SCRIPT, whose isGameOver flag stops both behaviours.
 */
using UnityEngine;
using DG.Tweening;

public class TowerController : MonoBehaviour
{
    public GameObject bulletPrefab;

    public float cost = 0.25f;

    public float damage = 0.1f;
    public float shotInterval = 0.5f;
    public float shotRange = 3f;
    public float bulletMoveSpeed = 0.1f;

    public bool isFollowingMouse = true;

    private Transform thisTransform;
    private Vector3 mousePos;
    private GameObject enemyToShoot;
    private MartianTowerDefense mainScript;

    void Awake ()
    {
        thisTransform = transform;

        mainScript = GameObject.Find("SCRIPT").GetComponent<MartianTowerDefense>();

        // The repeating shot starts at once, but ShootBullet returns early until the tower is
        // placed.
        InvokeRepeating ("ShootBullet", shotInterval, shotInterval);
    }

    void ShootBullet ()
    {
        if (mainScript.isGameOver) return;

        if (isFollowingMouse) return;

        GameObject[] enemies = GameObject.FindGameObjectsWithTag ("enemy");
        // Starting above shotRange lets any enemy in range win the first comparison.
        float closestDistance = shotRange + 1f;
        enemyToShoot = null;

        foreach (var enemy in enemies)
        {
            float enemyDistance = Vector3.Distance (enemy.transform.position, thisTransform.position);

            if (enemyDistance <= shotRange && enemyDistance < closestDistance)
            {
                closestDistance = enemyDistance;
                enemyToShoot = enemy;
            }
        }

        if (enemyToShoot != null)
        {
            // The target is kept for this bullet, as the next shot reassigns enemyToShoot.
            GameObject target = enemyToShoot;
            GameObject bullet =  Instantiate (bulletPrefab, thisTransform.position, Quaternion.identity);

            // bulletMoveSpeed is the tween duration in seconds; the bullet flies to where the
            // enemy was at firing time.
            bullet.transform.DOMove (target.transform.position, bulletMoveSpeed).SetEase(Ease.Linear)
            .OnComplete(() => {
                DamageTheEnemy(target, bullet);
            });
        }
    }

    void DamageTheEnemy (GameObject enemy, GameObject bullet)
    {
        Destroy (bullet);

        // The enemy may have been destroyed during the flight; the bullet is removed either way.
        if (enemy == null) return;

        enemy.GetComponent<MartianEnemyController>().TakeDamage (damage);
    }

    void Update () {

        if (mainScript.isGameOver) return;

        if (!isFollowingMouse) return;

        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;

        thisTransform.position = mousePos;
    }
}
