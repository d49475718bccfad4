/*
 * When enabled, either shows the level check panel and records this level as MenuManager's
 * selected level, or starts the level at once, depending on whether the first child is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CheckLevel : MonoBehaviour {

    public int level;
    public GameObject levelCheckPanel;

    void OnEnable()
    {
        CheckCheck();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CheckCheck()
    {
        if (transform.GetChild(0).gameObject.activeSelf == true)
        {
            levelCheckPanel.SetActive(true);
            MenuManager.Instance.selectedLevel = level;
        }
        else
        {
            MenuManager.Instance.PlayLevel(level);
        }
    }
}
