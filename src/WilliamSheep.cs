/*
 * Runs an archery quiz: each round a spoken prompt asks for a kind of fruit and four fruit boxes
 * are shown. The player aims a sheep-held arrow with the mouse and fires it by holding a mouse
 * button. Start registers the sounds and six fixed questions. putQ then builds each round by
 * spawning a fresh sheep and box holder, picking a question, and filling the boxes with one
 * correct fruit and three that match no answer. Only the arrow's first collision is judged: a hit
 * on correctBox waits for the good effect, and a miss costs a life and waits one second. Both lead
 * to resetGame, which destroys the round's objects and starts the next round or ends the game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

using SelbeRio;
using SelbeRio.Visual;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Sound;
using SelbeRio.Interface;
using SelbeRio.Common;

using DG.Tweening;


public class WilliamSheep : MainGameScript
{

    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip[] speechFX;
    public BoxHolder boxHolderPrefab;
    public SheepParent sheepParentPrefab;
    public GameObject relistenBtn;

    public SheepParent sheepBodyParent;

    public bool canShoot = true;
    public float arrowSpeed = 10;
    public Transform arrowTarget;
    /// <summary>
    /// The inspector limits this to 1-6; allQuestions holds six questions.
    /// </summary>
    [Range(1,6)]
    public int toAsk = 5;

    public ObjectSequence animal;
    public ParticleSystemCleaner goodEffectPrefab;

    public Rigidbody2D arrow;

    private Question[] allQuestions;
    /// <summary>
    /// A fruit's index here is the child index of its picture in each box's fruit sequence.
    /// </summary>
    private string[] allFruits = new string[] { "mar", "capsuna", "cireasa", "aluna", "nuca", "para", "piersica", "pruna", "pepene" };

    private Randomizer qRandom;

    private BoxHolder boxHolder;

    /// <summary>
    /// Box collider object holding the correct fruit this round, set in putQ and compared in
    /// ArrowColliderEntered.
    /// </summary>
    private GameObject correctBox;
    /// <summary>
    /// Makes only the first collision of each shot count.
    /// </summary>
    private bool alreadyChecked;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip[] speechFXClip;
    private AudibleSound reListenSound;

    private int asked = 0;


    /// <summary>
    /// Index of the current question, also used as the index of its spoken prompt in speechFXClip.
    /// </summary>
    private int goodAnswerIndex = 0;
    void Start()
    {

        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");


        // One voice clip per question, in the same order as allQuestions.
        speechFXClip = new SoundClip[speechFX.Length];
        for (int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
        }

        relistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;

        allQuestions = new Question[6];

        allQuestions[0] = new Question("un fruct din livadă (măr, pară, cireașă, piersică, prună, nucă)",
            new string[] { "mar", "para", "cireasa", "piersica", "pruna", "nuca" });

        allQuestions[1] = new Question("un fruct care nu crește în livadă(pepene, căpșună, alună)",
            new string[] { "pepene", "capsuna", "aluna" });

        allQuestions[2] = new Question("un fruct a cărui denumire are o singură silabă (măr)",
            new string[] { "mar" });

        allQuestions[3] = new Question("un fruct a cărui denumire are două silabe (pară, prună, nucă)",
            new string[] { "para", "pruna", "nuca" });

        allQuestions[4] = new Question("un fruct a cărui denumire are trei silabe (cireașă, piersică, căpșună, alună, pepene)",
           new string[] { "cireasa", "piersica", "capsuna", "aluna", "pepene" });

        allQuestions[5] = new Question("un fruct a cărui denumire începe cu sunetul ”p” (pară, prună, piersică, pepene)",
            new string[] { "para", "pruna", "piersica", "pepene" });

        qRandom = new Randomizer(allQuestions, false);
        putQ();



    }

    void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        // Mouse-up replays the current prompt unless it is still playing.
        if (type == MouseEventType.UP)
        {
            if (reListenSound != null)
            {
                if (!reListenSound.isPlaying)
                {
                    reListenSound.Play();
                }
            }
            else
            {
                reListenSound = sManager.Play(speechFXClip[goodAnswerIndex]);
            }
        }
    }

    void putQ()
    {
        canShoot = true;

        alreadyChecked = false;

        // Picks a random animal and sets its own sequence to pose 0; hits later switch it to pose
        // 1 or 2.
        animal.setRandomCurrentChildIndex();
        animal.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(0);

        // A new sheep and arrow are spawned each round and the collision handler is attached to
        // the new arrow; resetGame destroys the previous one.
        sheepBodyParent = Instantiate(sheepParentPrefab);

        arrow = sheepBodyParent.arrow;
        arrow.gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += ArrowColliderEntered;

        arrowTarget = sheepBodyParent.arrowTarget;

        //Randomize boxes data
        boxHolder = Instantiate(boxHolderPrefab);

        goodAnswerIndex = qRandom.getRandom(false);

        Question q = allQuestions[goodAnswerIndex];
        Debug.Log(q.question);
        

        List<string> activeFruits = new List<string>();

        // One correct fruit is drawn at random from the answers; a single-answer question uses its
        // only answer.
        if (q.correctAnswers.Length > 1)
        {
            Randomizer rndCorrectAnswers = new Randomizer(q.correctAnswers, false);
            activeFruits.Add(q.correctAnswers[rndCorrectAnswers.getRandom(false)]);
            
        }
        else
        {
            activeFruits.Add(q.correctAnswers[0]);
        }
        Debug.Log(activeFruits[0]);
        
        

        Randomizer rndAllFruits = new Randomizer(allFruits, false);
        // Fills up to four fruits with random ones that are neither repeated nor a correct answer,
        // so exactly one box is right. Question 0 has six answers, which leaves exactly three of
        // the nine fruits as fillers, just enough.
        while (activeFruits.Count<4)
        {
            string fruit = allFruits[rndAllFruits.getRandom(false)];

            if (!activeFruits.Contains(fruit) && Array.IndexOf(q.correctAnswers, fruit) == -1)
            {
                activeFruits.Add(fruit);
            }
        }

        // Shuffles so the correct fruit lands in a random box.
        ArrayUtils.randomizeList(ref activeFruits);

        // Box i shows fruit i, and the box whose fruit is a correct answer becomes correctBox;
        // boxHolder needs at least four fruits and boxes.
        for (int i = 0; i < activeFruits.Count; i++)
        {
            
            ObjectSequence fruit = boxHolder.fruits[i];
            GameObject boxCollide = boxHolder.boxes[i];

            fruit.setCurrentChildIndex(Array.IndexOf(allFruits, activeFruits[i]));

            if (Array.IndexOf(q.correctAnswers, activeFruits[i]) != -1)
            {
                correctBox = boxCollide;
            }
            
        }

        // asked counts rounds started and is checked by resetGame after each round resolves.
        asked++;

		
		if(reListenSound != null && reListenSound.isPlaying){
			reListenSound.Stop();
		}
		reListenSound = sManager.Play(speechFXClip[goodAnswerIndex]);
		
    }


    private void ArrowColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (alreadyChecked)
        {
            return;
        }

        alreadyChecked = true;
        if (other.gameObject == correctBox)
        {
            Debug.Log("good hit");
            sManager.Play(goodFXClip);
            animal.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(1);

            Instantiate(goodEffectPrefab, other.transform.position, Quaternion.identity).ParticleSystemDone += goodEffectDone;

        }
        else
        {
            animal.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(2);

            Debug.Log("Bad hit!");
            sManager.Play(badFXClip);

            // A miss shows pose 2. At zero lives, pending Invoke calls are cancelled before
            // failing; otherwise resetGame runs after one second.
            if (lifeHUD.decreaseLifes() <= 0)
            {
                CancelInvoke();
                Debug.Log("END GAME BAD");
                die(Grades.FAIL);
            }
            else
            {
                Invoke("resetGame", 1f);
            }
        }
    }

    private void goodEffectDone(ParticleSystemEvent target)
    {

        resetGame();
    }

    void resetGame()
    {
        // Misses with lives left also reach here, so with toAsk 5 the fifth round ends the game
        // with a good grade whether it was hit or missed.
        if (asked < toAsk)
        {
            Destroy(boxHolder.gameObject);
            Destroy(sheepBodyParent.gameObject);

            putQ();
        }
        else
        {
            Debug.Log("end game good!");
            die(Grades.GOOD);
        }
    }
    void Update()
    {
        // There is nothing to aim before putQ spawns the first sheep.
        if(sheepBodyParent == null)
        {
            return;
        }
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;
        // Turns the sheep toward the mouse: angles above 180 are mapped to negative values, then
        // clamped to -10..30 degrees, e.g. 350 becomes -10 and 45 becomes 30.
        Vector3 lookAtRotation = sheepBodyParent.transform.GetLookRotaion2D(mousePos);
        lookAtRotation.z = lookAtRotation.z > 180 ? lookAtRotation.z - 360 : lookAtRotation.z;
        lookAtRotation.z = lookAtRotation.z < -10 ? -10 : lookAtRotation.z;
        lookAtRotation.z = lookAtRotation.z > 30 ? 30 : lookAtRotation.z;
        sheepBodyParent.transform.set2DRotation(lookAtRotation.z);
        
        // Pressing near the relisten button, within 0.68 world units, does not fire the arrow.
        if(Vector3.Distance(mousePos, relistenBtn.transform.position) <= 0.68)
        {
            //mouse position is inside relisten button
            return;
        }

        // Holding either button fires once per round, because canShoot stays false until the next
        // putQ; the arrow is made dynamic before Geom.launchObj gets its start, target and speed.
        if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
        {
            if (canShoot)
            {
                canShoot = false;
                arrow.bodyType = RigidbodyType2D.Dynamic;
                Geom.launchObj(arrow.gameObject, arrow.transform.position, arrowTarget.position,arrowSpeed);
                sheepBodyParent.arrowString.Play("ata_moving",0);


            }
        }
    }

    /// <summary>
    /// Pairs a prompt text with the keys from allFruits that count as correct.
    /// </summary>
    class Question
    {
        public string question;
        public string[] correctAnswers;

        public Question(string question, string[] correctAnswers)
        {
            this.question = question;
            this.correctAnswers = correctAnswers;
        }
    }





}

/// <summary>
/// Parallel arrays: fruits[i] is the picture shown for boxes[i], the object the arrow can hit.
/// </summary>
public class BoxHolder : MonoBehaviour
{
    public ObjectSequence[] fruits;
    public GameObject[] boxes;
}

/// <summary>
/// Parts of the per-round sheep prefab that putQ and Update read: the arrow, its aim point and the
/// string animator.
/// </summary>
public class SheepParent : MonoBehaviour
{
    public Transform arrowTarget;
    public Rigidbody2D arrow;
    public Animator arrowString;
}
