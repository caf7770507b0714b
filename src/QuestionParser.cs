/*
 * Runs a nine-question picture quiz. Awake parses the JSON TextAsset into TestQuestionHolder,
 * draws nine questions with Randomizer, and preloads each question picture, answer picture and
 * voice clip into dictionaries keyed by id. Start attaches click handlers to the answer boxes and
 * shows the first question through putQ, which shuffles the three answer ids and records where the
 * correct one landed. clickAnswer compares the clicked box's digit with that position, marks the
 * indicator, and then either advances or, after the ninth answer, hides the quiz and shows the bad
 * or good panel. From the good panel, doSaveDiploma writes the rendered diploma to a numbered PNG
 * under Documents and returns to the Interface scene.
 */
using UnityEngine;
using UnityEngine.UI;
using SelbeRio.Events;
using SelbeRio.Visual;
using SelbeRio.Sound;
using SelbeRio.Game_Util;
using SelbeRio.GameUtil;
using SelbeRio.Common;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SelbeRio.Interface.Navigation;
using SelbeRio.Interface;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
/// <summary>
/// JsonUtility fills these fields by name, so the JSON keys must match them exactly; variente needs
/// at least three ids, because Awake reads indexes 0 to 2.
/// </summary>
[System.Serializable]
public class TestQuestion{
    public int nrIntrebare;
    public int nrPozaInstrebare;
    public int[] variente;
    public int variantaCorrecta;
}

/// <summary>
/// Wraps the array because JsonUtility cannot parse a top-level JSON array, so the JSON must be an
/// object with a questions array.
/// </summary>
[System.Serializable]
public class TestQuestionHolder
{
    public TestQuestion[] questions;
}

public class QuestionParser : MonoBehaviour
{
    //store jsons
    public TextAsset json;
    
    //contains the extracted data (list of questions)
    public TestQuestionHolder questions;

    public SpriteRenderer questionRenderer;
    public SpriteRenderer[] answerRenderers;

    //the indicators in the lowerleft corner
    public ObjectSequence[] indicators;

    //diploma stuff
    public Button okButton;
    public Image holder;
    public Image badPanel;
    public Image goodPanel;
    public InputField nameField;
    public Texture2D originalDiploma;
    [HideInInspector]
    public Texture2D diploma;

    public RenderTexture resultTexture;
    

    public Text diplomaText;

    public GameObject replayButton;

    //avem 9 intrebari random luate din lista 

    private TestQuestion[] toAsk;
    /// <summary>
    /// Index into toAsk and indicators for the question on screen; it runs from 0, and reaching 9
    /// ends the quiz.
    /// </summary>
    private int currentQIndex;

    //maps for faster lookup
    private Dictionary<string, Sprite> spriteAtlas = new Dictionary<string, Sprite>();
    private Dictionary<string, SoundClip> soundAtlas = new Dictionary<string, SoundClip>();


    /// <summary>
    /// Position of the correct answer after shuffling, from 0 to 2, or -1 when variantaCorrecta is
    /// not among the first three variente, in which case no box matches.
    /// </summary>
    private int correctIndex;
    private int goodCount;

    public GameObject closeButton;

    private bool canClick = true;
    AudibleSound currentSound;
    private void Awake()
    {
        questions = JsonUtility.FromJson<TestQuestionHolder>(json.text);

        Randomizer rand = new Randomizer(questions.questions, false);
        // Nine questions are asked, so indicators needs at least nine entries, because clickAnswer
        // indexes it by currentQIndex.
        toAsk = new TestQuestion[9];
        replayButton.AddComponent<MouseEventSystem>().MouseEvent += doReplay;
        for (int i = 0; i < toAsk.Length; i++)
        {
            TestQuestion currentQ = questions.questions[rand.getRandom(false)];
            toAsk[i] = currentQ;

            //load imgs in advance
            //get question img
            string pictureId = "q" + currentQ.nrPozaInstrebare;

            //add missing sprite
            if (!spriteAtlas.ContainsKey(pictureId))
                spriteAtlas.Add(pictureId, Resources.Load<Sprite>("UselessTest/" + pictureId));
            //get sound
            string soundId = "q" + currentQ.nrIntrebare;
            // Each distinct question number registers its voice clip with SoundManager under
            // "VOICE" only once, so a repeated question reuses the same SoundClip.
            if(!soundAtlas.ContainsKey(soundId))
                soundAtlas.Add(soundId,
                    SoundManager.getInstance().addSound(Resources.Load<AudioClip>("UselessTest/sounds/" + soundId), "VOICE"));
            
            for (int varInd = 0; varInd < 3; varInd++)
            {
                // Answer ids take a "v" prefix and question pictures a "q" prefix, so both share
                // spriteAtlas without clashing; e.g. variente {4, 7, 9} loads v4, v7 and v9 from
                // UselessTest.
                string currentImgId = "v" + currentQ.variente[varInd];
                if (!spriteAtlas.ContainsKey(currentImgId))
                    spriteAtlas.Add(currentImgId, Resources.Load<Sprite>("UselessTest/" + currentImgId));
            }
            
        }

        closeButton.AddComponent<MouseEventSystem>().MouseEvent += doClose;
        Debug.Log("Load done");
    }

    private void doClose(GameObject target, MouseEventType type)
    {
        // Clicks are ignored while Navigator.isLoading is true.
        if (type == MouseEventType.CLICK && !Navigator.getInstance().isLoading)
            Navigator.getInstance().LoadLevel("Interface");
    
    }

    private void OnDestroy()
    {
        // Lets Unity release the sprites and clips loaded through Resources once nothing
        // references them any more.
        Resources.UnloadUnusedAssets();
    }

    private void doReplay(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            // currentSound holds the voice clip returned by the latest putQ call, and Start makes
            // the first such call.
            if (currentSound.isPlaying)
            {
                currentSound.Stop();
            }

            currentSound.Play();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // The handler sits on each renderer's parent, so the target in clickAnswer is that parent
        // object, and its name carries the box index.
        foreach (SpriteRenderer renderer in answerRenderers)
            renderer.transform.parent.gameObject.AddComponent<MouseEventSystem>().MouseEvent += clickAnswer;
        putQ();

    }


    /// <summary>
    /// Makes rt the active render texture so ReadPixels can copy it into a same-sized texture,
    /// writes that texture as PNG, then restores the previous active target.
    /// </summary>
    public static void DumpRenderTexture(RenderTexture rt, string pngOutPath)
    {
        var oldRT = RenderTexture.active;

        var tex = new Texture2D(rt.width, rt.height);
        RenderTexture.active = rt;
        tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        tex.Apply();

        File.WriteAllBytes(pngOutPath, tex.EncodeToPNG());
        RenderTexture.active = oldRT;
    }
    
    private void clickAnswer(GameObject target, MouseEventType type)
    {

        if (type == MouseEventType.CLICK && canClick)
        {
            // Reads the seventh character of the parent's name as the box digit; e.g. a 2 there
            // matches correctIndex 2. A shorter name or a non-digit in that place throws.
            if (int.Parse(target.name.ToCharArray()[6].ToString()) == correctIndex)
            {
                goodCount++;
                // Child index 1 is set for a right answer and 2 for a wrong one.
                indicators[currentQIndex].setCurrentChildIndex(1);
            }
            else
            {
                indicators[currentQIndex].setCurrentChildIndex(2);
            }

            currentQIndex++;
            if (currentQIndex < toAsk.Length)
            {
                putQ();
            }
            else
            {
                // After the ninth answer, every quiz object is hidden before a result panel is
                // shown.
                Debug.Log("end useless test!");
                //practic hide all assets
                foreach (SpriteRenderer answ in answerRenderers)
                    answ.transform.parent.gameObject.SetActive(false);
                foreach (ObjectSequence seq in indicators)
                    seq.gameObject.SetActive(false);
                questionRenderer.gameObject.SetActive(false);

                //get panel if q'ed to half formula
                if (goodCount < 7)
                {
                    // Reached when goodCount is below 7; e.g. 6 right out of 9 shows badPanel,
                    // while 7 or more goes to goodPanel.
                    holder.gameObject.SetActive(true);
                    badPanel.gameObject.SetActive(true);

                    // The quiz ends only once, so exactly one listener is added to okButton.
                    okButton.onClick.AddListener(doBadClick);
                }
                else
                {
                    holder.gameObject.SetActive(true);
                    goodPanel.gameObject.SetActive(true);

                    okButton.onClick.AddListener(DoGoodClick);
                }
            }
        }


    }



    void DoGoodClick()
    {
        StartCoroutine(doSaveDiploma());
    }


    IEnumerator doSaveDiploma()
    {
        diplomaText.text = nameField.text;

        // The name is set first, and two frames pass before resultTexture is read, so the new text
        // has been rendered into it.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        
        // Documents and the folder under it are created when missing, because File.WriteAllBytes
        // does not create directories.
        string nativeDir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create) + "/"
                                                                                       + ProductConfig.getInstance().SAVEFILE_FOLDER_NAME + "/";
        Directory.CreateDirectory(nativeDir);
        bool saved = false;
        // Counts up from 1 to the first free file name; e.g. with diploma1.png and diploma2.png
        // present, the file becomes diploma3.png.
        int counter = 1;
        while (!saved)
        {

            if (File.Exists(nativeDir + "diploma" + counter + ".png"))
                counter++;
            else
            {
                saved = true;
                DumpRenderTexture(resultTexture,nativeDir + "diploma" + counter + ".png");
            }
            
        }
        // Opens the save folder through the OS shell, then returns to the Interface scene.
        Process.Start(new ProcessStartInfo(nativeDir) { UseShellExecute = true });
        Navigator.getInstance().LoadLevel("Interface");

    }

    void doBadClick()
    {
        Debug.Log("bad ok clicked!");
        Navigator.getInstance().LoadLevel("Interface");
    }
    void putQ()
    {
        TestQuestion currentQ = toAsk[currentQIndex];

        // Holds three ids, so answerRenderers can have at most three entries; the first loop also
        // reads variente at each renderer index.
        var answers = new string[3];

        for (int i = 0; i < answerRenderers.Length; i++)
        {
            //current answer exists in dictionary with 100% sure
            answers[i] = "v" + currentQ.variente[i];


        }

        //randomise answers to fit in boxes
        ArrayUtils.randomize(ref answers);

        // Searches the shuffled ids for the "v"-prefixed correct id, which gives the box position
        // that clickAnswer compares against.
        correctIndex = Array.IndexOf(answers, "v" + currentQ.variantaCorrecta);

        for (int i = 0; i < answerRenderers.Length; i++)
        {
            answerRenderers[i].sprite = spriteAtlas[answers[i]];
        }

        // currentSound is null only on the first call; on later calls the previous voice is
        // stopped before the new one plays.
        if (currentSound != null)
        {
            currentSound.Stop();
        }
        
        // The AudibleSound returned by Play is stored so that doReplay can restart it.
        currentSound = soundAtlas["q" + currentQ.nrIntrebare].Play();

        
        questionRenderer.sprite = spriteAtlas["q" + currentQ.nrPozaInstrebare];

        Debug.Log("Correct index:" + correctIndex);
    }
}
