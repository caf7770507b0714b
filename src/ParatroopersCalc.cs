/*
 * Runs an arithmetic matching game. Each house shows a two-digit number plus or minus one digit,
 * and a drifting astronaut shows one house's result, which the player must click. putQ draws fresh
 * expressions with distinct results and lands the first astronaut. A right click flies the
 * astronaut onto the house and fades that house's digits, and NumberFadeEnded then lands the next
 * astronaut until astronautsPerRound have landed. Then either toAsk sets are done and die(1) ends
 * the game, or ResetGame restores the scene and calls putQ; wrong clicks cost lives and end the
 * game at zero.
 */
using UnityEngine;
using SelbeRio.Interface;
using SelbeRio.Flow;
using SelbeRio;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using SelbeRio.Events;
using SelbeRio.Sound;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRio.Data;

public class ParatroopersCalc : MainGameScript
{
    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;

    public ParticleSystemCleaner goodEffectPrefab;

    public SpriteRenderer bgRenderer;

    public GameObject[] houses;

    /// <summary>
    /// Per-house displays, indexed like houses: leftNumbers[i][0] and [1] hold the tens and units
    /// of the left number, operators[i] uses child 0 for plus and 1 for minus, and rightNumbers[i]
    /// holds the right number. Their child indexes are also read back as the numbers.
    /// </summary>
    public ObjectSequence[] rightNumbers;
    public MultiDimensionalSpriteArray[] leftNumbers;
    public ObjectSequence[] operators;

    public Transform[] astronauts;
    /// <summary>
    /// Per-astronaut tens and units displays for the result the player must find.
    /// </summary>
    public MultiDimensionalSpriteArray[] astronautNumbers;

    public int toAsk = 3;
    public int astronautsPerRound = 3;
    public float astronautPunchTime = 5f;
    public float astronautMoveTime = 6f;
    public bool canClick;

    private Randomizer rndAstronaut;
    private Randomizer rndHouse;
    private Randomizer rndLeftNumber;

    private Vector3 astronautsInitialPosition;

    private int currentGoodHouseIndex;
    private int currentAstronautIndex;

    /// <summary>
    /// Number of question sets generated; compared with toAsk once a round's astronauts are done.
    /// </summary>
    private int asked;
    /// <summary>
    /// Landings in the current set, raised as each astronaut starts descending and zeroed by
    /// ResetGame.
    /// </summary>
    private int astronautsLanded;

    /// <summary>
    /// Results already given to houses in the current set, used to keep every house's result
    /// distinct.
    /// </summary>
    private List<int> sums;
    /// <summary>
    /// Houses clicked wrongly for the current astronaut; they ignore clicks until the next landing.
    /// </summary>
    private List<GameObject> alreadyClicked;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    void Start () {

        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound (goodFX, "SFX");
        badFXClip = sManager.addSound (badFX, "SFX");

        foreach (var item in houses)
        {
            item.GetOrAddComponent<MouseEventSystem>().MouseEvent += HouseClicked;
        }

        rndAstronaut = new Randomizer(astronauts, false);
        rndHouse = new Randomizer (houses, false);
        // Left numbers are drawn from this randomizer; GenerateNumbers rejects draws with units 0
        // or 9.
        rndLeftNumber = new Randomizer(15, 30, false);

        // Captured once, so ResetGame returns every astronaut to the first astronaut's starting
        // position.
        astronautsInitialPosition = astronauts[0].position;

        putQ();
    }

    void HouseClicked (GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick && !alreadyClicked.Contains(target))
        {
            int currentHouseIndex = System.Array.IndexOf (houses, target);

            // A correct click locks input until NumberFadeEnded or putQ enables it again.
            if (currentHouseIndex == currentGoodHouseIndex)
            {
                canClick = false;

                Debug.Log("GOOD CLICK");

                sManager.Play(goodFXClip);

                Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);

                // DOKill stops the drift tweens, including the pending OnComplete that would start
                // another leg, before the flight to the house.
                astronauts[currentAstronautIndex].DOKill();

                astronauts[currentAstronautIndex].DOMove(target.transform.position, 2.5f).SetEase(Ease.InOutQuad)
                .OnComplete(() => {
                    FadeOutNumbers();
                });
                
            } else {
                Debug.Log("BAD CLICK");

                sManager.Play(badFXClip);

                // decreaseLifes returns the lives left; at zero or below the game ends, otherwise
                // this house is blocked for the current astronaut.
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    Debug.Log ("END GAME BAD");
                    die (0);
                } else {
                    alreadyClicked.Add(target);
                }

            }
        }
    }

    private void FadeOutNumbers ()
    {
        // Only the answered house and its astronaut fade; they stay invisible until ResetGame
        // restores alpha.
        astronauts[currentAstronautIndex].gameObject.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
        leftNumbers[currentGoodHouseIndex][0].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
        leftNumbers[currentGoodHouseIndex][1].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
        rightNumbers[currentGoodHouseIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
        operators[currentGoodHouseIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);

        // Scheduled to match the 0.5 s fade length.
        Invoke ("NumberFadeEnded", 0.5f);
    }

    private void NumberFadeEnded ()
    {
        // A round ends after astronautsPerRound correct answers, since each landing waits for a
        // correct click before the next one starts.
        if (astronautsLanded >= astronautsPerRound)
        {
            if (asked >= toAsk)
            {
                Debug.Log ("END GAME GOOD");
                die(1);
            } else {
                // The background rises to full alpha over 0.2 s, ResetGame runs after the same
                // delay, and it fades the background back out.
                bgRenderer.DOFade(1f, 0.2f);
                Invoke ("ResetGame", 0.2f);
            }

            return;
        }

        alreadyClicked = new List<GameObject>();
        canClick = true;
        StartAstronautLanding();
    }

    private void ResetGame ()
    {
        astronautsLanded = 0;
        // Both randomizers restart so the new set draws from their full pools again.
        rndAstronaut.randomRule.Reset();
        rndHouse.randomRule.Reset();

        foreach (var item in astronauts)
        {
            item.position = astronautsInitialPosition;
            SpriteRenderer sr = item.gameObject.GetComponent<SpriteRenderer>();
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1);
        }

        for (int i = 0; i < leftNumbers.Length; i++)
        {
            SpriteRenderer sr0 = leftNumbers[i][0].CurrentChild.GetComponent<SpriteRenderer>();
            sr0.color = new Color(sr0.color.r, sr0.color.g, sr0.color.b, 1);

            SpriteRenderer sr1 = leftNumbers[i][1].CurrentChild.GetComponent<SpriteRenderer>();
            sr1.color = new Color(sr1.color.r, sr1.color.g, sr1.color.b, 1);
        }

        foreach (var item in rightNumbers)
        {
            SpriteRenderer sr = item.CurrentChild.GetComponent<SpriteRenderer>();
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1);
        }

        foreach (var item in operators)
        {
            SpriteRenderer sr = item.CurrentChild.GetComponent<SpriteRenderer>();
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1);
        }

        bgRenderer.DOFade(0f, 0.2f);

        putQ();
    }

    void putQ ()
    {
        asked++;

        sums = new List<int>();

        alreadyClicked = new List<GameObject>();

        // Numbers must exist before landing, since StartAstronautLanding reads the houses'
        // displayed child indexes.
        GenerateNumbers();

        StartAstronautLanding();

        canClick = true;
    }

    private void GenerateNumbers ()
    {
        for (int i = 0; i < houses.Length; i++)
        {
            int result = 0;
            int number0 = 15;
            int number1 = 0;
            int number0Mod = 0;
            int tempSign = 0;
            int max = 5;

            // The whole draw repeats until the result differs from every earlier house's, so
            // exactly one house matches the astronaut's number.
            do
            {
                do
                {
                    // The left-number randomizer restarts when it runs out, so drawing can go on
                    // across houses and sets.
                    if (rndLeftNumber.randomRule.hasNumbersLeft() == false) rndLeftNumber.randomRule.Reset();

                    number0 = rndLeftNumber.getRandom();

                    // Units 0 and 9 are redrawn because subtracting from 0 would give max 0, and
                    // adding to 9 would give max 9 - 9 = 0, leaving no right number of at least 1
                    // that avoids a carry or borrow.
                    number0Mod = number0 % 10;

                } while (number0Mod == 0 || number0Mod == 9);

                tempSign = 0;

                if (Random.value > 0.5f)
                {
                    tempSign = 1;
                }

                max = 5;

                // max caps the right number so the units never carry or borrow: adding to units 7
                // gives max 9 - 7 = 2, subtracting from units 3 gives max 3, and otherwise max
                // stays 5. So 27 plus 1 or 2 gives 28 or 29, keeping the tens digit of number0.
                if (tempSign == 0)
                {
                    if (number0Mod-5 >= 0)
                        max -= (number0Mod-4);
                } else {
                    if (number0Mod-5 < 0)
                        max = number0Mod;
                }

                // The int overload excludes its upper bound, so number1 runs from 1 to max.
                number1 = Random.Range (1, max + 1);

                result = number0;

                if (tempSign == 0)
                    result += number1;
                else 
                    result -= number1;

            } while (sums.Contains (result));

            sums.Add(result);

            leftNumbers[i][0].setCurrentChildIndex(number0 / 10);
            leftNumbers[i][1].setCurrentChildIndex(number0Mod);
            operators[i].setCurrentChildIndex(tempSign);
            rightNumbers[i].setCurrentChildIndex(number1);
        }
    }

    private void StartAstronautLanding ()
    {
        astronautsLanded++;
        // Picks a new astronaut and a target house.
        currentAstronautIndex = rndAstronaut.getRandom();
        currentGoodHouseIndex = rndHouse.getRandom();

        // The expression is read back from the displays instead of from GenerateNumbers' locals,
        // so the astronaut's answer always matches what the house shows.
        int number00 = leftNumbers[currentGoodHouseIndex][0].CurrentChildIndex * 10;
        int number01 = leftNumbers[currentGoodHouseIndex][1].CurrentChildIndex; 

        int number0 = number00 + number01;
        int number1 = rightNumbers[currentGoodHouseIndex].CurrentChildIndex;

        int result = number0;

        if (operators[currentGoodHouseIndex].CurrentChildIndex == 0) result += number1;
        else result -= number1;

        // The result is shown as tens and units on the astronaut's two displays.
        astronautNumbers[currentAstronautIndex][0].setCurrentChildIndex (result / 10);
        astronautNumbers[currentAstronautIndex][1].setCurrentChildIndex (result % 10);

        MoveAstronaut (0f, 3f, false);
    }

    private void MoveAstronaut (float x, float y, bool doPunch = true)
    {
        // The punch rotation runs on every leg; doPunch only picks the move ease, OutQuad for the
        // first descent to (0, 3) and InOutQuad for later legs.
        astronauts[currentAstronautIndex].transform.DOPunchRotation (new Vector3 (0f, 0f, 5f), astronautPunchTime, 1, 1f);

        astronauts[currentAstronautIndex].transform.DOMove(new Vector3 (x, y, 0f), 
            astronautMoveTime)
        .SetEase(doPunch ? Ease.InOutQuad : Ease.OutQuad)
        .OnComplete(() => {
            // Each finished leg starts another toward a random point with x in -5..5, so the
            // astronaut drifts until HouseClicked calls DOKill.
            MoveAstronaut(Random.Range (-5f, 5f), Random.Range (4f, 0f));
        });
    }
}
