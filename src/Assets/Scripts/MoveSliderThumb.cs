using UnityEngine;
using UnityEngine.UI;

public class MoveSliderThumb : MonoBehaviour
{
    private void Awake()
    {
        // Keeps the image white and sets alpha to 50 of 255, about 0.2 opacity.
        GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 50.0f / 255.0f);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
