/*
 * On Awake, stores the active scene's name as GameManager.MainMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SetMainScene : MonoBehaviour
{
    private void Awake()
    {
        TDSTK.GameManager.MainMenu = SceneManager.GetActiveScene().name;
    }
}
