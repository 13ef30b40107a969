/*
 * Each enable puts the home screen back in its default state: the home view shown and the tank,
 * shop, chip and training pages hidden.
 */
using UnityEngine;

public class HomeManagerH : MonoBehaviour
{
    public GameObject homeGameObject;
    public GameObject tankGameObject;
    public GameObject shopGameObject;
    public GameObject chipGameObject;
    public GameObject trainingGameObject;
    
    private void OnEnable()
    {
        homeGameObject.SetActive(true);
        tankGameObject.SetActive(false);
        shopGameObject.SetActive(false);
        chipGameObject.SetActive(false);
        trainingGameObject.SetActive(false);
    }
}
