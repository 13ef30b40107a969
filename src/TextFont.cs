using UnityEngine;
using UnityEngine.UI;

public class TextFont : MonoBehaviour
{
    public Text changeLabel;
    
    // Start is called before the first frame update
    void Start()
    {
        // Fills the label with every digit so the font's numerals can be checked at once.
        changeLabel.text = "0123456789";
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
