using SelbeRio.Interface.Navigation;
using UnityEngine;

namespace SelbeRio.Interface
{
    /// <summary>
    /// Base of every game. die ends the game once and returns to the menu scene "Interface".
    /// </summary>
    public class MainGameScript : MonoBehaviour
    {
        /// <summary>
        /// The grade the game ended with (0 loss, 1 win); -1 until then.
        /// </summary>
        public int grade = -1;

        public bool gameIsDead { get; private set; }

        /// <summary>
        /// Starts nothing on this object, which may already be inactive.
        /// </summary>
        public void die(int grade)
        {
            if (gameIsDead)
                return;
            gameIsDead = true;
            this.grade = grade;
            UnityEngine.Debug.Log("Game over, grade " + grade);
            Navigator.getInstance().LoadLevel("Interface");
        }

        public void die(Grades grade)
        {
            die((int)grade);
        }
    }
}
