/*
 * Runs a matching puzzle on a grid whose cells each hold at most one face as their first child.
 * Clicking a face flood-fills its same-picture neighbours; a group of three or more is destroyed
 * and the remaining faces slide in the current gravity direction. The arrow buttons turn the grid
 * a quarter turn, after which the faces slide toward the new bottom. Each slide pass schedules
 * putQ after its longest tween, which either reopens clicks or, when no picture has three faces
 * left, raises LevelDone. canClick blocks all input while tweens run.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

using SelbeRio.Events;
using SelbeRio.Visual;
using SelbeRio.GameUtil;

/// <summary>
/// x is the face's row and y its column in grid; whenever the face slides, they are updated to
/// match the cell it is parented to.
/// </summary>
public class ObjectController : MonoBehaviour
{
    public int x;
    public int y;
    public bool isWall;
}

public class RotateGridPoper : MonoBehaviour
{
    /// <summary>
    /// parrot object to move animate up and down
    /// </summary>
    public ObjectSequence parrotMouth;

    /// <summary>
    /// speed at which the grid rotates
    /// </summary>
    public float rotateSpeed = 2.0f;

    /// <summary>
    /// speed at which the smiley faces 'fall'
    /// </summary>
    public float timeCalcSpeed = 0.1f;

    /// <summary>
    /// Instance of the grid used to check nbrs and move smileys down
    /// </summary>
    public GridRep grid;

    /// <summary>
    /// An array of our smiley faces
    /// </summary>
    public ObjectSequence[] smileyFaces;

    /// <summary>
    /// The two arrows (which spin smiley's to the right or left)
    /// </summary>
    public GameObject[] buttons;

    /// <summary>
    /// When true we accept clicks
    /// </summary>
    public bool canClick;

    /// <summary>
    /// What position the grid is currently positioned in
    /// </summary>
    private int gridPosition = 0;

    /// <summary>
    /// How long it takes for the face to fall
    /// </summary>
    private TimeCalculator timeCalc;

    /// <summary>
    /// List containing smileys which neightbour each other
    /// </summary>
    private List<GameObject> smileyFacesToRemove;

    /// <summary>
    /// This is the event listener for who ever implements this class
    /// </summary>
    public event UnityAction<int> LevelDone;

    /// <summary>
    /// Raised with 1 when a group is cleared and with 2 when the grid starts turning.
    /// </summary>
    public event UnityAction<int> DoSound;

    private void Start()
    {
        // Built once here from timeCalcSpeed, so changing that field after Start does not affect
        // fall times.
        timeCalc = new TimeCalculator(1f, timeCalcSpeed);

        //add mouse events
        foreach(GameObject b in buttons)
        {
            b.GetOrAddComponent<MouseEventSystem>().MouseEvent += ButtonClicked;
        }

        foreach (ObjectSequence smiley in smileyFaces)
        {
            smiley.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += SmileyFaceClicked;

            // Every face must carry an ObjectController, and its x and y set in the scene pick its
            // starting cell.
            ObjectController controller = smiley.gameObject.GetComponent<ObjectController>();

            // Parenting to the cell and zeroing the local position snaps the face to the cell
            // centre; from here on, every method finds a cell's occupant as the cell's first
            // child.
            controller.transform.parent = grid[controller.x][controller.y].transform;

            controller.transform.localPosition = Vector3.zero;
        }

        //put our first question into play
        putQ();
    }

    int NumberOfRealFaces()
    {
        int number = 0;

        foreach (ObjectSequence smiley in smileyFaces)
        {
            ObjectController controller = smiley.gameObject.GetComponent<ObjectController>();

            if (!controller.isWall)
            {
                number += 1;
            }
        }

        return number;
    }

    /// <summary>
    /// Attach to this mouse event which listens for clicks on pictures of the smiley faces
    /// </summary>
    /// <param name="target"></param>
    /// <param name="type"></param>
    private void SmileyFaceClicked(ObjectSequence target, MouseEventType type)
    {
        if ((type == MouseEventType.CLICK) && (canClick))
        {
            // A fresh list on each click, so faces gathered for an earlier group don't carry over
            // into this one.
            smileyFacesToRemove = new List<GameObject>();

            // Example: a face of picture 3 chained to two other picture-3 faces leaves all three
            // in the list, with the clicked one first.
            CheckNeighbours(target.gameObject);

            // Groups of fewer than three, and picture zero faces (fixed blocks), only get the
            // parrot's other mouth picture and change nothing.
            if ((smileyFacesToRemove.Count >= 3) && (target.CurrentChildIndex != 0))
            {
                // Clicks stay off until the slide pass below schedules putQ.
                canClick = false;

                if (DoSound!=null)
                {
                    DoSound.Invoke(1);
                }

                StartCoroutine(ParrotMouthMove(1) );

                foreach (GameObject smileyTemp in smileyFacesToRemove)
                {
                    smileyTemp.GetComponent<SequenceMouseEvent>().MouseEvent -= SmileyFaceClicked;
                    // Unparenting here empties the cell at once, while Destroy only takes effect
                    // at the end of the frame, so the slide pass run below already sees the gap.
                    smileyTemp.transform.parent = null;

                    Transform child = smileyTemp.GetComponent<ObjectSequence>().CurrentChild.transform;

                    if(child.childCount>0)
                    {

                        // An object held as the first child of the face's current picture is moved
                        // to the scene root and shown, so it outlives the face; unparenting keeps
                        // its world position.
                        GameObject carried = child.GetChild(0).gameObject;
                        carried.transform.parent = null;

                        carried.SetActive(true);
                    }

                    Destroy(smileyTemp);
                }
                
                

                // The angle hasn't changed, so this reuses the last gridPosition and the gap left
                // by the group closes in the current gravity direction.
                MoveSmileyFacesAfterGridRotate();
            }
            else
            {
                StartCoroutine(ParrotMouthMove(2));
            }
        }
    }

    /// <summary>
    /// Shows the given mouth picture for half a second, then returns to picture 0.
    /// </summary>
    private IEnumerator ParrotMouthMove(int index)
    {
        parrotMouth.setCurrentChildIndex(index);
        yield return new WaitForSeconds(0.5f);
        parrotMouth.setCurrentChildIndex(0);
    }

    /// <summary>
    /// Returns true as soon as any one picture has three faces anywhere on the grid, whether or not
    /// they touch. Example: faces with pictures 2, 4, 2, 2 give true on the fourth face.
    /// </summary>
    private bool MoreMoves()
    {
        bool status = false;
        // One slot for each of pictures 1 to 5, so picture n is counted at n - 1; face pictures
        // must stay within 0 to 5.
        int[] picCount = new int[5];

        foreach (ObjectSequence smiley in smileyFaces)
        {
            // Faces destroyed by an earlier match compare equal to null in Unity and are skipped.
            if (smiley == null)
            {
                continue;
            }
            // Picture 0 faces never form a group, so they are not counted.
            if (smiley.CurrentChildIndex == 0)
            {
                continue;
            }


            picCount[smiley.CurrentChildIndex - 1]++;

            if (picCount[smiley.CurrentChildIndex - 1] >= 3)
            {
                status = true;
                break;
            }
        }

        return status;
    }

    /// <summary>
    /// Depth-first flood fill. The target is added before its neighbours are visited, and the
    /// Contains check stops any face from being entered twice, so the recursion makes at most one
    /// call per face. The four orthogonal cells are tested in the order x - 1, y + 1, x + 1, y - 1,
    /// and a neighbour joins only when its picture index equals this face's. Picture 0 groups are
    /// gathered too; the caller filters them out.
    /// </summary>
    private void CheckNeighbours(GameObject target)
    {
        smileyFacesToRemove.Add(target);

        ObjectController ctl = target.GetComponent<ObjectController>();
        ObjectSequence smiley = target.GetComponent<ObjectSequence>();

        // A cell counts as occupied only when it has a child, and its first child is taken as the
        // face.
        if ((ctl.x - 1 >= 0) && (grid[ctl.x - 1][ctl.y].transform.childCount > 0))
        {
            GameObject neighbour = grid[ctl.x - 1][ctl.y].transform.GetChild(0).gameObject;

            if (!smileyFacesToRemove.Contains(neighbour))
            {
                ObjectSequence osTemp = neighbour.GetComponent<ObjectSequence>();
                if (osTemp.CurrentChildIndex == smiley.CurrentChildIndex)
                {
                    CheckNeighbours(neighbour);
                }
            }


        }
        if ((ctl.y + 1 < grid.cols) && (grid[ctl.x][ctl.y + 1].transform.childCount > 0))
        {
            GameObject neighbour = grid[ctl.x][ctl.y + 1].transform.GetChild(0).gameObject;


            if (!smileyFacesToRemove.Contains(neighbour))
            {
                ObjectSequence osTemp = neighbour.GetComponent<ObjectSequence>();
                if (osTemp.CurrentChildIndex == smiley.CurrentChildIndex)
                {
                    CheckNeighbours(neighbour);
                }
            }
        }
        if ((ctl.x + 1 < grid.rows) && (grid[ctl.x + 1][ctl.y].transform.childCount > 0))
        {
            GameObject neighbour = grid[ctl.x + 1][ctl.y].transform.GetChild(0).gameObject;

            if (!smileyFacesToRemove.Contains(neighbour))
            {
                ObjectSequence osTemp = neighbour.GetComponent<ObjectSequence>();
                if (osTemp.CurrentChildIndex == smiley.CurrentChildIndex)
                {
                    CheckNeighbours(neighbour);
                }
            }
        }
        if ((ctl.y - 1 >= 0) && (grid[ctl.x][ctl.y - 1].transform.childCount > 0))
        {
            GameObject neighbour = grid[ctl.x][ctl.y - 1].transform.GetChild(0).gameObject;

            if (!smileyFacesToRemove.Contains(neighbour))
            {
                ObjectSequence osTemp = neighbour.GetComponent<ObjectSequence>();
                if (osTemp.CurrentChildIndex == smiley.CurrentChildIndex)
                {
                    CheckNeighbours(neighbour);
                }
            }
        }
    }

    /// <summary>
    /// The mouse event for the left and right arrows which rotate the grid
    /// and the smiley faces
    /// </summary>
    /// <param name="target">The GameObject clicked</param>
    /// <param name="type">The MouseEvent type</param>
    private void ButtonClicked(GameObject target, MouseEventType type)
    {
        if ((type == MouseEventType.CLICK) && (canClick))
        {
            //we don't want to be able to click until the animation is done
            canClick = false;

            //determine THIS buttons index in the grid
            int index = System.Array.IndexOf(buttons, target);
            
            if(DoSound !=null)
            {
                DoSound.Invoke(2);
            }

            // Button 0 adds 90 degrees to z and any other button subtracts 90. Both tween with a
            // bounce and run the slide pass when done, which later reopens clicks through putQ.
            if (index == 0)
            {
                canClick = false;
                //right arrow so turn right!
                grid.transform.DORotate(new Vector3(0, 0, grid.transform.rotation.eulerAngles.z + 90), rotateSpeed).SetEase(Ease.OutBounce).OnComplete(MoveSmileyFacesAfterGridRotate);
            }
            else
            {
                canClick = false;
                grid.transform.DORotate(new Vector3(0, 0, grid.transform.rotation.eulerAngles.z - 90), rotateSpeed).SetEase(Ease.OutBounce).OnComplete(MoveSmileyFacesAfterGridRotate);
            }
            
        }
    }

    /// <summary>
    /// Move the smiley faces to their new position/locations after the grid
    /// has rotated. We need to determine which direction the grid rotated and also what part
    /// of the grid we look at first. EG: if the grid is in the initial position and we click right
    /// we look through the grid from right to left.
    /// </summary>
    private void MoveSmileyFacesAfterGridRotate()
    {
        // eulerAngles.z reads back in the 0 to 360 range, so each quarter turn is matched within
        // one degree to allow for rounding, and position 0 covers the wrap from 359 through 1. An
        // angle outside all four windows keeps the previous gridPosition.
        if ((grid.transform.rotation.eulerAngles.z >= 359) || grid.transform.rotation.eulerAngles.z <= 1)
        {
            gridPosition = 0;
        }
        if ((grid.transform.rotation.eulerAngles.z >= 89) && grid.transform.rotation.eulerAngles.z <= 91)
        {
            gridPosition = 1;
        }
        if ((grid.transform.rotation.eulerAngles.z >= 179) && grid.transform.rotation.eulerAngles.z <= 181)
        {
            gridPosition = 2;
        }
        if ((grid.transform.rotation.eulerAngles.z >= 269) && grid.transform.rotation.eulerAngles.z <= 271)
        {
            gridPosition = 3;
        }

        // maxDelay ends as the longest slide of this pass, 0 if nothing moves, and decides when
        // putQ runs.
        float moveDelay = 0f;
        float maxDelay = 0f;

        // Each case slides faces one way in grid indices: 0 toward the last row, 1 toward column
        // 0, 2 toward row 0 and 3 toward the last column. Cells are scanned starting from the side
        // the faces move toward, so faces nearer that side settle first and faces behind them stop
        // against them.
        switch (gridPosition)
        {
            case 0:
                for (int row = grid.Length - 1; row >= 0; row--)
                {
                    for (int col = grid[row].elements.Length - 1; col >= 0; col--)
                    {
                        if (grid[row][col].transform.childCount > 0)
                        {
                            Transform child = grid[row][col].transform.GetChild(0);

                            // Picture 0 faces stay put, but they still fill their cell and so
                            // block faces sliding into it.
                            if (child.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex == 0)
                            {
                                continue;
                            }

                            int newRow = row;

                            // Example with 4 rows: a face at row 1 above empty rows 2 and 3 walks
                            // newRow to 3; if row 3 held a face, it would stop at 2.
                            for (int rowTemp = newRow + 1; rowTemp < grid.Length; rowTemp++)
                            {
                                if (grid[rowTemp][col].transform.childCount > 0)
                                {
                                    break;
                                }
                                newRow += 1;
                            }

                            if (newRow > row)
                            {
                                // Setting parent keeps the world position, so localPosition
                                // becomes the offset from the new cell and the tween below slides
                                // the face to its centre.
                                child.parent = grid[newRow][col].transform;
                                // The row is updated now, before the tween ends, so flood fills
                                // and later slides already see the face in its new cell.
                                child.gameObject.GetComponent<ObjectController>().x = newRow;
                                
                                moveDelay = timeCalc.calcTime(child.localPosition, Vector3.zero);

                                if(moveDelay > maxDelay)
                                {
                                    maxDelay = moveDelay;
                                }

                                child.DOLocalMove(Vector3.zero, moveDelay).SetEase(Ease.InQuad);
                            }
                        }
                    }
                }
                break;
            case 1:
                for (int col = 0; col < grid[0].elements.Length; col++)
                {
                    for (int row = 0; row < grid.Length; row++)
                    {
                        if (grid[row][col].transform.childCount > 0)
                        {
                            Transform child = grid[row][col].transform.GetChild(0);

                            if (child.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex == 0)
                            {
                                continue;
                            }

                            int newCol = col;

                            // Example: a face in column 3, with columns 2 and 1 empty and column 0
                            // filled, ends at newCol 1.
                            for (int colTemp = newCol - 1; colTemp >= 0 ; colTemp--)
                            {
                                if (grid[row][colTemp].transform.childCount > 0)
                                {
                                    break;
                                }
                                newCol -= 1;
                            }

                            if (newCol < col)
                            {
                                child.parent = grid[row][newCol].transform;
                                child.gameObject.GetComponent<ObjectController>().y = newCol;

                                moveDelay = timeCalc.calcTime(child.localPosition, Vector3.zero);

                                if (moveDelay > maxDelay)
                                {
                                    maxDelay = moveDelay;
                                }

                                child.DOLocalMove(Vector3.zero, moveDelay).SetEase(Ease.InQuad);
                            }
                        }
                    }
                }
                break;
            case 2:
                for (int row = 0; row < grid.Length; row++)
                {
                    for (int col = grid[row].elements.Length - 1; col >= 0; col--)
                    {
                        if (grid[row][col].transform.childCount > 0)
                        {
                            Transform child = grid[row][col].transform.GetChild(0);

                            if (child.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex == 0)
                            {
                                continue;
                            }

                            int newRow = row;

                            // Same walk as case 0 mirrored: newRow steps toward row 0 while cells
                            // are empty.
                            for (int rowTemp = newRow - 1; rowTemp >= 0; rowTemp--)
                            {
                                if (grid[rowTemp][col].transform.childCount > 0)
                                {
                                    break;
                                }
                                newRow -= 1;
                            }

                            if (newRow < row)
                            {
                                child.parent = grid[newRow][col].transform;
                                child.gameObject.GetComponent<ObjectController>().x = newRow;

                                moveDelay = timeCalc.calcTime(child.localPosition, Vector3.zero);

                                if (moveDelay > maxDelay)
                                {
                                    maxDelay = moveDelay;
                                }

                                child.DOLocalMove(Vector3.zero, moveDelay).SetEase(Ease.InQuad);
                            }
                        }
                    }
                }
                break;
            case 3:
                for (int col = grid[0].elements.Length - 1; col >= 0; col--)
                {
                    for (int row = 0; row < grid.Length; row++)
                    {
                        if (grid[row][col].transform.childCount > 0)
                        {
                            Transform child = grid[row][col].transform.GetChild(0);

                            if (child.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex == 0)
                            {
                                continue;
                            }

                            int newCol = col;

                            // Mirror of case 1: newCol steps toward the last column while cells
                            // are empty.
                            for (int colTemp = newCol + 1; colTemp < grid[0].elements.Length; colTemp++)
                            {
                                if (grid[row][colTemp].transform.childCount > 0)
                                {
                                    break;
                                }
                                newCol += 1;
                            }

                            if (newCol > col)
                            {
                                child.parent = grid[row][newCol].transform;
                                child.gameObject.GetComponent<ObjectController>().y = newCol;

                                moveDelay = timeCalc.calcTime(child.localPosition, Vector3.zero);

                                if (moveDelay > maxDelay)
                                {
                                    maxDelay = moveDelay;
                                }

                                child.DOLocalMove(Vector3.zero, moveDelay).SetEase(Ease.InQuad);
                            }
                        }
                    }
                }
                break;
            default:
                break;//do error as other value is out of bounds
        }

        // putQ runs after maxDelay seconds, the longest slide of this pass, so clicks reopen only
        // once every moved face has landed.
        Invoke("putQ", maxDelay);
    }

    /// <summary>
    /// Check if we have any moves left and end the game as needed
    /// </summary>
    void putQ()
    {
        // When no picture has three faces left, clicks stay off and ChangeLevel runs two seconds
        // later; otherwise clicks reopen.
        if(!MoreMoves())
        {
            canClick = false;
            Debug.Log("NO MORE MOVES, END LEVEL");
            Invoke("ChangeLevel", 2f);
        }
        else
        {
            canClick = true;
        }
    }

    void ChangeLevel()
    {
        // Raised with 0; nothing happens when no listener is attached.
        if(LevelDone !=null)
        {
            LevelDone.Invoke(0);
        }
    }
}
