/*
 * Runs a colour-moving puzzle on a ColorMoverGrid, where colour index 0 means an empty cell. Start
 * seeds random cells so that no two neighbours share a colour. A click selects a coloured cell,
 * and a second click on a cell with a different colour swaps the two colours; swapping with an
 * empty cell moves the tile. After each swap up to three new tiles appear and CheckGrid collects
 * lines of three or more. DelayDeActivate retires those cells for good once their fades end. The
 * game is won when the clickable cells fall to endGameGoodAt and lost when hasMoves finds no
 * playable run.
 */
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Sound;
using SelbeRio.Visual;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColorMover : MainGameScript{
    public LifeHUD lifeHUD;
    public AudioClip clickFX;
    public AudioClip poofFX;

    public int startTileCount = 10;
    public ColorMoverGrid grid;

    /// <summary>
    /// Colours start at 1 because 0 is reserved for an empty cell.
    /// </summary>
    public Randomizer colorRandom =
        Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(1, 4);

    private ColorMoverCell sourceCell;
    public bool canClick = true;

    public ParticleSystemCleaner goodEffect;
    public int endGameGoodAt = 20;

    /// <summary>
    /// These two delegate types let CheckGrid and hasMoves walk the four directions in a single
    /// loop.
    /// </summary>
    private delegate ColorMoverCell GetInDirection(ColorMoverCell cell);

    private delegate bool HasInDirection(ColorMoverCell cell);

    /// <summary>
    /// Both arrays are built in the same order: above, below, left, right. Index i in one therefore
    /// matches index i in the other.
    /// </summary>
    private GetInDirection[] getters;
    private HasInDirection[] checkers;

    //Sounds
    SoundManager sManager;

    SoundClip clickFXClip;
    SoundClip poofFXClip;

    void Start () {
        /* INTERNAL */
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        clickFXClip = sManager.addSound(clickFX, "SFX");
        poofFXClip = sManager.addSound(poofFX, "SFX");

        // A failed placement decrements i, so the loop runs until exactly startTileCount cells are
        // coloured. That count must not exceed the cells that can be filled under the neighbour
        // rule, because the loop keeps retrying until it reaches it.
        for (int i = 0; i < startTileCount; i++)
        {
            GridPoint randomPoint = grid.getRandomPoint();
            int color = colorRandom.getRandom();

            if (grid[randomPoint.x][randomPoint.y].ColorIndex==0)
            {

                // A side with no neighbour counts as clear, so edge and corner cells are checked
                // only against the neighbours they have.
                bool hasLeftClear = (grid.hasToLeft(randomPoint) ? grid.getToLeft(randomPoint).ColorIndex != color : true);
                bool hasRightClear = (grid.hasToRight(randomPoint) ? grid.getToRight(randomPoint).ColorIndex != color : true);
                bool hasAboveClear = (grid.hasAbove(randomPoint) ? grid.getAbove(randomPoint).ColorIndex != color : true);
                bool hasBelowClear = (grid.hasBelow(randomPoint) ? grid.getBelow(randomPoint).ColorIndex != color : true);

                if (hasLeftClear && hasRightClear && hasAboveClear && hasBelowClear)
                {
                    grid[randomPoint.x][randomPoint.y].ColorIndex = color;
                }
                else
                {
                    // The new colour matched a neighbour, so the attempt is retried with a fresh
                    // point and colour.
                    i--;
                }
            }
            else
            {
                i--;
            }
        }

        foreach (ColorMoverCell cell in grid)
        {
            // Every cell reports its mouse events to doCellClick through its own ColorMoverEvent
            // component.
            cell.gameObject.AddComponent<ColorMoverEvent>().MouseEvent += doCellClick;
        }

        // Method groups bound to this grid; they must exist before the first CheckGrid or hasMoves
        // call.
        getters = new GetInDirection[]
        {
          grid.getAbove, grid.getBelow, grid.getToLeft, grid.getToRight  
        };

        checkers = new HasInDirection[]
        {
           grid.hasAbove, grid.hasBelow, grid.hasToLeft, grid.hasToRight 
        };

    }

    private void doCellClick(ColorMoverCell target, MouseEventType type)
    {
        // Retired cells, whose clickable flag is false, and cells still fading can't be picked.
        // The click sound plays for every accepted press, including the one that selects.
        if (type == MouseEventType.DOWN && canClick && target.clickable && !target.transitioning) // Down click
        {
            sManager.Play(clickFXClip);

            // A first click on an empty cell is ignored, so the selection always holds a coloured
            // cell.
            if (sourceCell == null)
            {
                if (target.ColorIndex != 0)
                {
                    sourceCell = target;
                    sourceCell.highlight.color = Color.red;
                }
            }
            else
            {
                // Clicking the same cell, or a cell with the same colour, just drops the
                // selection.
                if (sourceCell != target && target.ColorIndex!=sourceCell.ColorIndex)
                {
                    int sourceColor = sourceCell.ColorIndex;
                    int targetColor = target.ColorIndex;

                    // The setters only store the indices; each cell's Update starts the cross-fade
                    // on a later frame.
                    sourceCell.ColorIndex = targetColor;
                    target.ColorIndex = sourceColor;

                    // New tiles are added before the check, so they can complete lines in the same
                    // pass.
                    GenerateNew();

                    CheckGrid();
                }

                // The selection is cleared on every second click, whether or not a swap happened.
                sourceCell.highlight.color = Color.white;
                sourceCell = null;
            }

        }
    }
    private int getEmptyCount()
    {
        int count = 0;
        foreach (ColorMoverCell item in grid)
        {
            if (item.ColorIndex==0)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Places at most three tiles and stops early once the grid has no empty cell left. The random
    /// search only starts when getEmptyCount shows an empty cell exists, so it always ends.
    /// </summary>
    private void GenerateNew()
    {
        for (int i = 0; i < 3; i++)
        {
           
            if (getEmptyCount()>0)
            {
                bool found = false;
                while (!found)
                {
                    GridPoint randomPoint = grid.getRandomPoint();
                    if (grid[randomPoint.x][randomPoint.y].ColorIndex == 0)
                    {
                        found = true;                      
                        grid[randomPoint.x][randomPoint.y].ColorIndex = colorRandom.getRandom();
                    }

                }
            }
        }
    }

    private void CheckGrid()
    {
        // Collects each cell at most once, because runs found from different start cells overlap.
        List<ColorMoverCell> toClear = new List<ColorMoverCell>();

        foreach (ColorMoverCell cell in grid)
        {
            if (cell.ColorIndex != 0 && cell.clickable)
            {
                List<ColorMoverCell> inLines = new List<ColorMoverCell>();

                // Walks outward from cell while the next cell has the same colour and is
                // clickable.
                for (int i = 0; i < 4; i++)
                {
                    List<ColorMoverCell> inDir = new List<ColorMoverCell>();

                    ColorMoverCell temp = cell;
                    bool cont = true;

                    while (cont)
                    {
                        if (checkers[i](temp))
                        {
                            ColorMoverCell next = getters[i](temp);

                            if (next.ColorIndex == temp.ColorIndex && next.clickable)
                            {
                                inDir.Add(next);
                                temp = next;
                            }
                            else
                            {
                                cont = false;
                            }
                        }
                        else
                        {
                            cont = false;
                        }
                    }
                    // A direction counts only with two or more matching cells beyond the start,
                    // making three in a row.
                    if (inDir.Count >= 2)
                    {
                        inLines.AddRange(inDir);
                    }
                }

                // The start cell is added only when its runs hold more than two cells, yet every
                // member of a line is still caught. For a run at columns 0–2, cell 0 contributes 1
                // and 2, cell 2 contributes 1 and 0, and cell 1 finds one match each way and adds
                // nothing; together they clear {0, 1, 2}.
                if (inLines.Count > 2)
                {
                    inLines.Add(cell);
                }

                foreach (ColorMoverCell item in inLines)
                {
                    if (!toClear.Contains(item))
                    {
                        toClear.Add(item);
                    }
                }
            }
        }
        // Started after every swap, even with an empty list, so the end-of-game checks run each
        // turn.
        StartCoroutine(DelayDeActivate(toClear));
    }

    /// <summary>
    /// Ignores colour: it reports true as soon as any clickable cell has two further clickable
    /// cells in a straight line, since colours can still be swapped into such a line.
    /// </summary>
    private bool hasMoves()
    {
        foreach (ColorMoverCell cell in grid)
        {
            if (cell.clickable)
            {
                for (int i = 0; i < 4; i++)
                {
                    List<ColorMoverCell> inDir = new List<ColorMoverCell>();
                    ColorMoverCell temp = cell;
                    bool cont = true;

                    while (cont)
                    {
                        if (checkers[i](temp))
                        {
                            ColorMoverCell next = getters[i](temp);
                            if (next.clickable)
                            {
                                temp = next;
                                inDir.Add(temp);
                            }
                            else
                            {
                                cont = false;
                            }
                        }
                        else
                        {
                            cont = false;
                        }
                    }
                    if (inDir.Count >= 2)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private int getActiveCount()
    {
        int count = 0;
        foreach (ColorMoverCell item in grid)
        {
            if (item.clickable)
            {
                count++;
            }
        }
        return count;
    }

    private bool isTransitioning(List<ColorMoverCell> toCheck)
    {
        foreach (ColorMoverCell item in toCheck)
        {
            if (item.transitioning)
            {
                return true;
            }
        }
        return false;
    }

    private IEnumerator DelayDeActivate(List<ColorMoverCell> toClear)
    {
        // Two frames let each cell's Update notice its new ColorIndex and set transitioning before
        // it is polled. Checking at once could pass before any fade had started.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // Waits until every cell in the list has finished its fade.
        while (isTransitioning(toClear))
        {
            yield return new WaitForEndOfFrame();
        }

        foreach (ColorMoverCell item in toClear)
        {
            Instantiate(goodEffect, item.transform.position, Quaternion.identity);
            sManager.Play(poofFXClip);
            // DisableColor keeps the colour index, so a retired cell never counts as empty and
            // GenerateNew never refills it.
            item.DisableColor();
        }
        yield return new WaitForEndOfFrame();
        // Winning means the clickable cells have fallen to endGameGoodAt or fewer. The remaining
        // cells then fade out for 2 s before die(1).
        if (getActiveCount() <= endGameGoodAt)
        {         
            canClick = false;
            foreach (ColorMoverCell item in grid)
            {
                if (item.clickable)
                {
                    item.DisableColor();
                }
            }
            yield return new WaitForSeconds(2.0f);
            Debug.Log("end game good!");
            die(1);
        }
        else if (!hasMoves())
        {
            // Blocks further clicks before reporting the loss.
            canClick = false;
            Debug.Log("end game bad");
            die(0);
        }
    }
}
