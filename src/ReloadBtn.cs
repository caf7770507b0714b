/*
 * Restarts the current round when its object is clicked and canClick is true. It clears the sheep,
 * tweens, lists and board state, then calls CloudSheepJump.DoStart again.
 */
using DG.Tweening;
using SelbeRio.Events;
using UnityEngine;

public class ReloadBtn : MonoBehaviour
{
    public CloudSheepJump sheep;
    public SheepWoodJumps sh;
    public bool canClick = true;
    // Start is called before the first frame update
    void Start()
    {
        gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReloadClick;
    }

    private void ReloadClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if(canClick)
            {
                Debug.Log("Reloading...");
                GameObject[] Sheeps;
                Sheeps = GameObject.FindGameObjectsWithTag("sheep");
                foreach (GameObject g in Sheeps)
                {
                    Destroy(g);
                }
                // Every running tween is killed before DoStart starts new ones, including the jump
                // and walk tweens of sheep already in flight.
                DOTween.KillAll();
                sheep.whiteJumpedSheeps.Clear();
                sheep.blackJumpedSheeps.Clear();
                sheep.Resset();
                sh.RessetGame();
                // isUsed is not changed here, so DoStart reuses the current counts.
                sheep.DoStart();
                for (int i = 0; i < sh.sheepWoods.Length; i++)
                {
                    sh.sheepWoods[i].transform.DOScale(0.8f, 0.5f);
                }
                canClick = false;
                ReloadingCurrentStage();
            }
        }
    }

    void ReloadingCurrentStage()
    {
        canClick = true;
    }
}
