using UnityEngine;

/// <summary>
/// Holds the level the scene plays and shows the task-complete panel when a stop is done.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public int CurrentLevel;
    public bool ishitstarted;
    public GameObject taskCompletePanel;

    void Awake()
    {
        Instance = this;
    }

    public void TaskComplete()
    {
        taskCompletePanel.SetActive(true);
    }
}
