/*
 * Three handlers each load a fixed scene and advance GameManager's level; LoadScene completes on
 * the next frame, so AdvanceLevel runs while the current scene is still loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Levels : MonoBehaviour
{
    public void tutorial()
    {
        SceneManager.LoadScene("Alpha_Tutorial");
        SingletonPersist<GameManager>._.AdvanceLevel();
    }
    public void asian()
    {
        SceneManager.LoadScene("Alpha_Asian_Diff");
        SingletonPersist<GameManager>._.AdvanceLevel();
    }
    public void sandbox()
    {
        SceneManager.LoadScene("Alpha_Sandbox");
        SingletonPersist<GameManager>._.AdvanceLevel();
    }
}
