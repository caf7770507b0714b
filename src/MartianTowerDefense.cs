/*
 * Runs a round-based tower-defense minigame on a grid. Between waves the player picks a tower from
 * a palette, paying from a resource bar, and drops it on a free cell; a placement is accepted only
 * if a greedy walk from the enemy spawn cell can still reach the city cell. The start button locks
 * input, spawns a wave that follows the last accepted route cell by cell, and waits for the enemy
 * count to reach zero before putQ opens the next round. Enemies reaching the city fill the city
 * bar; a full bar ends the game through die(0), and clearing every round calls die(1).
 */
using UnityEngine;
using System.Collections;
using SelbeRio.Interface;
using SelbeRio;
using SelbeRio.GameUtil;
using SelbeRio.Events;
using SelbeRio.Sound;
using SelbeRio.Visual;
using System.Collections.Generic;
using DG.Tweening;

public class MartianTowerDefense : MainGameScript {

    public AudioClip goodFX;
    public AudioClip clickFX;
    public AudioClip badFX;

    public ParticleSystemCleaner cityExplodeEffectPrefab;

	public GridRep grid;

    public GameObject startButton;
    /// <summary>
    /// Clicking a palette entry instantiates the prefab at the same index in towerPrefabs, so both
    /// arrays must line up. An entry whose sprite alpha is not exactly 1 ignores clicks.
    /// </summary>
    public GameObject[] towers;
    public GameObject[] towerPrefabs;
    /// <summary>
    /// Its y scale is the share of this round's budget already spent: putQ sets it to 0, and each
    /// tower pick adds that tower's cost, refusing any pick that would push it past 1.01.
    /// </summary>
    public Transform resourceTransform;

    public GameObject enemyPrefab;
    /// <summary>
    /// Seconds an enemy spends on one cell step, used both as the tween duration and as the wait
    /// before the next step.
    /// </summary>
    public float enemyCellSpeed = 0.5f;
    public float enemySpawnWaitTime = 0.5f;

    public Transform cityTransform;
    /// <summary>
    /// Its x scale counts city damage, rising by 0.1 for each enemy that reaches the city; nothing
    /// in this class lowers it between rounds.
    /// </summary>
    public Transform cityBarTransform;

    public int rounds = 5;
    public int startEnemyCount = 3;
    /// <summary>
    /// Grid coordinates of the spawn cell and the city cell; towers cannot be placed on either, and
    /// CanPutTower walks from the first to the second.
    /// </summary>
    public int enemyStartX;
    public int enemyStartY;
    public int cityEndX;
    public int cityEndY;

    /// <summary>
    /// Tower picking, tower placement and the start button all require this flag; putQ sets it, and
    /// starting a wave clears it, so input is open only between waves.
    /// </summary>
    public bool canClick;

    /// <summary>
    /// Tower picked from the palette that still follows the mouse; while it is set, further palette
    /// clicks are ignored and grid clicks try to place it.
    /// </summary>
    private GameObject attachedTower;
    /// <summary>
    /// Round counter, 1 after the first putQ; it scales both the enemy count and damageReduction.
    /// </summary>
    private int nrOfRound = 0;

    /// <summary>
    /// Enemies spawned and not yet counted out; SpawnEnemies raises it, MoveEnemy lowers it when an
    /// enemy reaches the city, and putQ zeroes it.
    /// </summary>
    [HideInInspector]
    public int countEnemies = 0;

    /// <summary>
    /// Set once the city bar fills; TowerController reads it to stop shooting and following the
    /// mouse.
    /// </summary>
    [HideInInspector]
    public bool isGameOver = false;

    /// <summary>
    /// A grid coordinate: x indexes grid and y indexes grid[x].
    /// </summary>
    private struct Point {
        public int x;
        public int y;
    }

    /// <summary>
    /// The spawn-to-city route as coordinates, kept index for index with enemyPathObjects, which
    /// holds the matching cell objects that MoveEnemy steps enemies through.
    /// </summary>
    private List<Point> enemyPath;
    public List<GameObject> enemyPathObjects;

    [HideInInspector]
    public SoundManager sManager;

    [HideInInspector]
    public SoundClip goodFXClip;

    private SoundClip badFXClip;
    private SoundClip clickFXClip;

    /// <summary>
    /// Resets the shared SoundManager and registers this scene's three clips under the SFX name
    /// before any click handler can play them.
    /// </summary>
    void Start () {
		
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");


        // grid.Length is the x extent and each grid[i].elements.Length is the y extent, matching
        // the grid[x][y] indexing used by CanPutTower.
        for (int i = 0; i < grid.Length; i++) {
            for (int j = 0; j < grid[i].elements.Length; j++) {
                grid[i][j].GetOrAddComponent<MouseEventSystem>().MouseEvent += GridCellClicked;
            }
        }

        foreach (var tower in towers)
        {
            tower.GetOrAddComponent<MouseEventSystem>().MouseEvent += TowerClicked;
        }

        startButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += StartButtonClicked;

        // Opens round one.
        putQ();
    }

    /// <summary>
    /// Starts carrying a new tower when nothing is already carried, charging its cost up front and
    /// dimming palette entries once the round's spend passes their thresholds.
    /// </summary>
    void TowerClicked (GameObject target, MouseEventType type)
    {
        if (attachedTower != null) return;

        if (type == MouseEventType.DOWN && canClick)
        {
            // A dimmed entry (alpha 0.5) stays unclickable until putQ restores full alpha.
            if (target.GetComponent<SpriteRenderer>().color.a != 1f) return;

            sManager.Play(clickFXClip);

            int i = System.Array.IndexOf(towers, target);

            // The new tower appears on its palette entry; its TowerController keeps it on the
            // mouse until GridCellClicked places it.
            attachedTower = Instantiate(towerPrefabs[i], target.transform.position, Quaternion.identity);

            TowerController tc = attachedTower.GetComponent<TowerController>();

            // Example: with a cost of 0.25, four picks bring the bar to 1.0 and are accepted,
            // while a fifth would give 1.25 and is refused.
            float res = resourceTransform.localScale.y + tc.cost;

            if (res > 1.01f)
            {
                Debug.Log ("NOT ENOUGH RESOURCE");
                Destroy(attachedTower);
                attachedTower = null;
                return;
            }

            resourceTransform.localScale = new Vector3(1, res, 1);

            // Dimming looks only at the new total: at 0.75 every entry except soldier1 drops to
            // alpha 0.5 (0.75 > 0.51), while soldier1 stays clickable until the total passes 0.76.
            foreach (var tower in towers)
            {
                if (tower.name == "soldier1")
                {
                    if (res > 0.76f)
                    {
                        SpriteRenderer sr = tower.GetComponent<SpriteRenderer>();
                        if (sr.color.a != 0.5f)
                        {
                            sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.5f);
                        }
                    }
                } else {
                    if (res > 0.51f)
                    {
                        SpriteRenderer sr = tower.GetComponent<SpriteRenderer>();
                        if (sr.color.a != 0.5f)
                        {
                            sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 0.5f);
                        }
                    }
                }
            }

        }
    }


    /// <summary>
    /// Starts a wave when input is open.
    /// </summary>
    void StartButtonClicked (GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick
        )
        {
            // Clearing canClick blocks picking, placing and a second start until putQ runs after
            // the wave.
            canClick = false;
            sManager.Play(clickFXClip);

            // With no tower placed yet, CanPutTower has never built a route, so one is built here
            // with a fixed cell blocked only for the length of the search.
            if (enemyPathObjects.Count == 0)
            {
                CanPutTower(9,13);
            }

            // StartCoroutine runs a coroutine up to its first yield at once, so SpawnEnemies has
            // already raised countEnemies when WaitForEnemiesToDie first checks it. In the reverse
            // order the wait would see 0 and end the round at once.
            StartCoroutine(SpawnEnemies());
            StartCoroutine(WaitForEnemiesToDie());
        }
    }

    /// <summary>
    /// Polls once per frame until countEnemies is zero, then pauses one second before putQ opens
    /// the next round.
    /// </summary>
    private IEnumerator WaitForEnemiesToDie()
    {
        while (countEnemies > 0)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1f);

        putQ();
    }

    private IEnumerator SpawnEnemies()
    {
        Vector3 startCellPosition = grid[enemyStartX][enemyStartY].transform.position;
        // With startEnemyCount 3, round 1 spawns 3 enemies and round 5 spawns 7, one every
        // enemySpawnWaitTime seconds.
        for (int i = 0; i < (startEnemyCount + (nrOfRound - 1)); i++)
        {
            // Enemies appear 1.5 units above the spawn cell; their first route step pulls them
            // down into it.
            GameObject newEnemy = Instantiate(enemyPrefab, 
                                              new Vector3 (startCellPosition.x, startCellPosition.y + 1.5f, 0), 
                                              Quaternion.identity);
            countEnemies++;   

            // Example: round 1 gives 1.0, round 3 gives 0.7 and round 7 gives 0.1; from round 8 on
            // (1 - 1.05 = -0.05), the floor of 0.05 applies.
            float newDamageReduction = 1f - (nrOfRound - 1) * 0.15f;

            if (newDamageReduction < 0.05f)
            {
                newDamageReduction = 0.05f;
            }

            newEnemy.GetComponent<MartianEnemyController>().damageReduction = newDamageReduction;

            // Each enemy walks the route in its own coroutine, so spawning continues while earlier
            // enemies move.
            StartCoroutine(MoveEnemy(newEnemy));

            yield return new WaitForSeconds(enemySpawnWaitTime);
        }
    }

    /// <summary>
    /// Steps one enemy through every route cell, then removes it at the city and applies city
    /// damage.
    /// </summary>
    private IEnumerator MoveEnemy (GameObject newEnemy)
    {
        // The foreach reads enemyPathObjects once, so an enemy keeps the route it started with;
        // CanPutTower replaces the list instead of editing it.
        foreach (var item in enemyPathObjects)
        {
            // A destroyed Unity object compares equal to null, so an enemy removed mid-route ends
            // its coroutine here without touching countEnemies.
            if (newEnemy == null) yield break;

            // Parenting to the cell and tweening the local position to zero slides the enemy onto
            // the cell's origin in exactly enemyCellSpeed seconds.
            newEnemy.transform.parent = item.transform;
            newEnemy.transform.DOLocalMove (Vector3.zero, enemyCellSpeed).SetEase(Ease.Linear);
            yield return new WaitForSeconds (enemyCellSpeed);
        }

        if (newEnemy == null) yield break;

        // Unparenting before Destroy detaches the enemy from the last route cell.
        newEnemy.transform.parent = null;

        Instantiate (cityExplodeEffectPrefab, newEnemy.transform.position, Quaternion.identity);

        Destroy (newEnemy);

        countEnemies--;

        sManager.Play(badFXClip);

        // Each enemy reaching the city adds 0.1 to the bar's x scale; the tolerance of 0.999
        // absorbs float drift, so with an empty bar the tenth arrival ends the game.
        float cityLife = cityBarTransform.localScale.x;
        cityLife += 0.1f;

        if (cityLife >= 0.999f)
        {
            isGameOver = true;
            // Cancelling this script's invokes and coroutines halts further spawning, the other
            // enemies' movement and the wave wait, so putQ is not called again.
            this.CancelInvoke();
            StopAllCoroutines();
            cityTransform.gameObject.SetActive(false);

            // The game ends only when this explosion reports it has finished, through
            // CityExplodeEffectDone.
            ParticleSystemCleaner cityExplosion = Instantiate (cityExplodeEffectPrefab, cityTransform.position, Quaternion.identity);
            cityExplosion.ParticleSystemDone += CityExplodeEffectDone;
        }

        // The bar is written after the check, so the final hit still shows as a full bar.
        cityBarTransform.localScale = new Vector3 (cityLife, 1, 1);
    }

    /// <summary>
    /// Reports the loss once the city explosion has finished.
    /// </summary>
    void CityExplodeEffectDone (ParticleSystemEvent target)
    {
        Debug.Log ("END GAME BAD");
        die (0);
    }

    /// <summary>
    /// Tries to drop the carried tower onto the clicked cell; it is placed only if the cell is
    /// empty, is neither the spawn nor the city cell, and blocking it still leaves a route.
    /// </summary>
    void GridCellClicked (GameObject target, MouseEventType type)
    {
        if (attachedTower == null) return;

	    if (type == MouseEventType.DOWN && canClick)
	    {
            // A cell with any child, such as a placed tower, is refused.
            if (target.transform.childCount > 0) return;

            sManager.Play(clickFXClip);

            int x, y;
            // Coordinates come from the object name: a name like c_4_7 gives x 4 and y 7.
            // int.Parse throws on a non-integer part, and a name with fewer than three parts
            // throws an index error.
            string[] arrTarget = target.name.Split ('_');
            x = int.Parse (arrTarget[1]);
            y = int.Parse (arrTarget[2]);

            if (x == enemyStartX && y == enemyStartY) return;

            if (x == cityEndX && y == cityEndY) return;

            // A successful check has already made the new route the one enemies will follow.
            if (CanPutTower (x, y) == false) return;

            // Stopping the follow and parenting to the cell fixes the tower at the cell's origin;
            // clearing attachedTower lets the palette accept the next pick.
            attachedTower.GetComponent<TowerController>().isFollowingMouse = false;
            attachedTower.transform.parent = target.transform;
            attachedTower.transform.localPosition = Vector3.zero;
            attachedTower = null;

            // Needed because CanPutTower clears its temporary mark; this flag keeps future route
            // checks and placements away from the cell.
            target.GetComponent<CellController>().isOccupied = true;
	    }
    }

    /// <summary>
    /// Checks whether enemies could still reach the city if cell (x, y) were blocked. A greedy walk
    /// from the spawn cell moves one cell at a time and never enters an occupied cell or one
    /// already on its route. Each step takes the first open neighbour in an order set by the
    /// current row compared with cityEndY. The walk never backtracks, so it ends either at the city
    /// or where no neighbour is open; true means it ended on the city cell.
    /// </summary>
    private bool CanPutTower (int x, int y)
    {
        bool ret = false;

        // The candidate cell is marked occupied only for this search and cleared again below.
        grid[x][y].GetComponent<CellController>().isOccupied = true;

        // Both lists are rebuilt on every call; a failed check puts the previous route back, so the
        // last successful check decides the route enemies follow.
        List<Point> lastPath = enemyPath;
        List<GameObject> lastPathObjects = enemyPathObjects;
        enemyPath = new List<Point>();
        enemyPathObjects = new List<GameObject>();

        Point tempPoint = new Point();
        tempPoint.x = enemyStartX;
        tempPoint.y = enemyStartY;
        enemyPath.Add(tempPoint);
        enemyPathObjects.Add(grid[enemyStartX][enemyStartY]);

        Point newPoint = new Point();
        newPoint.x = tempPoint.x;
        newPoint.y = tempPoint.y;

        bool isStuck = false;

        do
        {
            // Below the city row: try y+1, then one step in x toward cityEndX, then y-1, then one
            // step in x away from it. Example with the city at (6,5) and the walker at (2,1): try
            // (2,2), then (3,1), then (2,0), then (1,1).
            if (tempPoint.y < cityEndY)
            {
                bool isUpAvailable = false;
                if (tempPoint.y + 1 < grid[tempPoint.x].elements.Length
                && grid[tempPoint.x][tempPoint.y+1].GetComponent<CellController>().isOccupied == false
                && !enemyPathObjects.Contains(grid[tempPoint.x][tempPoint.y+1]))
                {
                    isUpAvailable = true;
                    newPoint.y = tempPoint.y + 1;
                }

                if (!isUpAvailable)
                {
                    bool isXAvailable = false;

                    // At or past cityEndX the step toward the city is x-1, so a walker already in
                    // the city's column moves to x-1.
                    if (tempPoint.x < cityEndX)
                    {
                        if (tempPoint.x + 1 < grid.Length
                        && grid[tempPoint.x+1][tempPoint.y].GetComponent<CellController>().isOccupied == false
                        && !enemyPathObjects.Contains(grid[tempPoint.x+1][tempPoint.y]))
                        {
                            isXAvailable = true;
                            newPoint.x = tempPoint.x + 1;
                        }
                    } else
                    {
                        if (tempPoint.x - 1 >= 0
                        && grid[tempPoint.x-1][tempPoint.y].GetComponent<CellController>().isOccupied == false
                        && !enemyPathObjects.Contains(grid[tempPoint.x-1][tempPoint.y]))
                        {
                            isXAvailable = true;
                            newPoint.x = tempPoint.x - 1;
                        }
                    }

                    if (!isXAvailable)
                    {
                        bool isDownAvailable = false;

                        if (tempPoint.y - 1 >= 0
                        && grid[tempPoint.x][tempPoint.y-1].GetComponent<CellController>().isOccupied == false
                        && !enemyPathObjects.Contains(grid[tempPoint.x][tempPoint.y-1]))
                        {
                            isDownAvailable = true;
                            newPoint.y = tempPoint.y - 1;
                        }

                        // This last move sets no flag; if it also fails, newPoint still equals
                        // tempPoint and the walk counts as stuck below.
                        if (!isDownAvailable)
                        {
                            if (tempPoint.x < cityEndX)
                            {
                                if (tempPoint.x - 1 >= 0
                                && grid[tempPoint.x-1][tempPoint.y].GetComponent<CellController>().isOccupied == false
                                && !enemyPathObjects.Contains(grid[tempPoint.x-1][tempPoint.y]))
                                {
                                    newPoint.x = tempPoint.x - 1;
                                }
                            } else
                            {
                                if (tempPoint.x + 1 < grid.Length
                                && grid[tempPoint.x+1][tempPoint.y].GetComponent<CellController>().isOccupied == false
                                && !enemyPathObjects.Contains(grid[tempPoint.x+1][tempPoint.y]))
                                {
                                    newPoint.x = tempPoint.x + 1;
                                }
                            }
                        }
                    }
                }
            } else if (tempPoint.y > cityEndY)
            {
                // Above the city row the order mirrors the branch above: y-1, then x toward
                // cityEndX, then y+1, then x away.
                bool isDownAvailable = false;

                if (tempPoint.y - 1 >= 0
                && grid[tempPoint.x][tempPoint.y-1].GetComponent<CellController>().isOccupied == false
                && !enemyPathObjects.Contains(grid[tempPoint.x][tempPoint.y-1]))
                {
                    isDownAvailable = true;
                    newPoint.y = tempPoint.y - 1;
                }

                if (!isDownAvailable)
                {
                    bool isXAvailable = false;

                    if (tempPoint.x < cityEndX)
                    {
                        if (tempPoint.x + 1 < grid.Length
                        && grid[tempPoint.x+1][tempPoint.y].GetComponent<CellController>().isOccupied == false
                        && !enemyPathObjects.Contains(grid[tempPoint.x+1][tempPoint.y]))
                        {
                            isXAvailable = true;
                            newPoint.x = tempPoint.x + 1;
                        }
                    } else
                    {
                        if (tempPoint.x - 1 >= 0
                        && grid[tempPoint.x-1][tempPoint.y].GetComponent<CellController>().isOccupied == false
                        && !enemyPathObjects.Contains(grid[tempPoint.x-1][tempPoint.y]))
                        {
                            isXAvailable = true;
                            newPoint.x = tempPoint.x - 1;
                        }
                    }

                    if (!isXAvailable)
                    {
                        bool isUpAvailable = false;

                        if (tempPoint.y + 1 < grid[tempPoint.x].elements.Length
                        && grid[tempPoint.x][tempPoint.y+1].GetComponent<CellController>().isOccupied == false
                        && !enemyPathObjects.Contains(grid[tempPoint.x][tempPoint.y+1]))
                        {
                            isUpAvailable = true;
                            newPoint.y = tempPoint.y + 1;
                        }

                        if (!isUpAvailable)
                        {
                            if (tempPoint.x < cityEndX)
                            {
                                if (tempPoint.x - 1 >= 0
                                && grid[tempPoint.x-1][tempPoint.y].GetComponent<CellController>().isOccupied == false
                                && !enemyPathObjects.Contains(grid[tempPoint.x-1][tempPoint.y]))
                                {
                                    newPoint.x = tempPoint.x - 1;
                                }
                            } else
                            {
                                if (tempPoint.x + 1 < grid.Length
                                && grid[tempPoint.x+1][tempPoint.y].GetComponent<CellController>().isOccupied == false
                                && !enemyPathObjects.Contains(grid[tempPoint.x+1][tempPoint.y]))
                                {
                                    newPoint.x = tempPoint.x + 1;
                                }
                            }
                        }
                    }
                }
            } else
            {
                // On the city row: x+1, then y+1, then y-1, then x-1, whichever side of cityEndX
                // the walker is on.
                bool isXAvailable = false;

                if (tempPoint.x + 1 < grid.Length
                && grid[tempPoint.x+1][tempPoint.y].GetComponent<CellController>().isOccupied == false
                && !enemyPathObjects.Contains(grid[tempPoint.x+1][tempPoint.y]))
                {
                    isXAvailable = true;
                    newPoint.x = tempPoint.x + 1;
                }

                if (!isXAvailable)
                {
                    bool isUpAvailable = false;

                    if (tempPoint.y + 1 < grid[tempPoint.x].elements.Length
                        && grid[tempPoint.x][tempPoint.y+1].GetComponent<CellController>().isOccupied == false
                        && !enemyPathObjects.Contains(grid[tempPoint.x][tempPoint.y+1]))
                    {
                        isUpAvailable = true;
                        newPoint.y = tempPoint.y + 1;
                    }

                    if (!isUpAvailable)
                    {
                        bool isDownAvailable = false;

                        if (tempPoint.y - 1 >= 0
                        && grid[tempPoint.x][tempPoint.y-1].GetComponent<CellController>().isOccupied == false
                        && !enemyPathObjects.Contains(grid[tempPoint.x][tempPoint.y-1]))
                        {
                            isDownAvailable = true;
                            newPoint.y = tempPoint.y - 1;
                        }

                        if (!isDownAvailable)
                        {
                            if (tempPoint.x - 1 >= 0
                            && grid[tempPoint.x-1][tempPoint.y].GetComponent<CellController>().isOccupied == false
                            && !enemyPathObjects.Contains(grid[tempPoint.x-1][tempPoint.y]))
                            {
                                newPoint.x = tempPoint.x - 1;
                            }
                        }
                    }
                }
            }


            // Every accepted step adds a cell not yet on the route, so the loop ends within the
            // number of grid cells.
            isStuck = true;

            if (newPoint.x != tempPoint.x || newPoint.y != tempPoint.y)
            {
                isStuck = false;

                enemyPath.Add(newPoint);
                enemyPathObjects.Add(grid[newPoint.x][newPoint.y]);
                tempPoint.x = newPoint.x;
                tempPoint.y = newPoint.y;
            }
        } while (isStuck == false && (newPoint.x != cityEndX || newPoint.y != cityEndY));
         
        // The temporary block is lifted whatever the result; a caller that keeps the tower must
        // mark the cell itself, as GridCellClicked does.
        grid[x][y].GetComponent<CellController>().isOccupied = false;

        // The route always holds at least the spawn cell, so reading its last element is in range.
        ret = enemyPath[enemyPath.Count-1].x == cityEndX && enemyPath[enemyPath.Count-1].y == cityEndY;

        if (!ret)
        {
            enemyPath = lastPath;
            enemyPathObjects = lastPathObjects;
        }

        return ret;
    }

    /// <summary>
    /// Opens the next round. It restores full alpha on every palette entry, zeroes countEnemies,
    /// empties the resource bar and enables clicks; the city bar and placed towers carry over.
    /// </summary>
    void putQ () {
        nrOfRound++;

        // With rounds at 5, the sixth call, made after the fifth wave is cleared, wins the game.
        if (nrOfRound > rounds)
        {
            Debug.Log ("END GAME GOOD");
            die(1);
            return;
        }

        foreach (var tower in towers)
        {
            SpriteRenderer sr = tower.GetComponent<SpriteRenderer>();
            if (sr.color.a != 1f)
            {
                sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, 1f);
            }
        }

        countEnemies = 0;

        resourceTransform.localScale = new Vector3(1f, 0f, 1f);

        canClick = true;
    }
}
