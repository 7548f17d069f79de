/*
 * Loads the PNG frames in a folder under persistent data as fixed-size sprites and cycles them on
 * the Image component at framesPerSecond in unscaled time; frames load on first enable or whenever
 * LoadImages is called.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SpritesAnimator : MonoBehaviour
{
    // folder of the animation's frames under <persistentDataPath>/content (downloaded by MainMenu)
    public string folder;
    public float framesPerSecond = 12f;

    private Sprite[] frames;
    private float timer;

    void OnEnable()
    {
        if (frames == null)
        {
            LoadImages();
        }
    }

    public void LoadImages()
    {
        // Starts empty, so a missing folder leaves Update doing nothing and OnEnable does not
        // retry.
        frames = new Sprite[0];
        string path = Application.persistentDataPath + "/content/" + folder;
        if (!Directory.Exists(path))
        {
            return;
        }

        string[] files = Directory.GetFiles(path, "*.png");
        // Ordinal sort makes frame order follow file names exactly, e.g. frame10 sorts before
        // frame2.
        System.Array.Sort(files, System.StringComparer.Ordinal);

        int width = Constants.InGameSettings.GAME_ANIM_PREFFERED_WIDTH;
        int height = Constants.InGameSettings.GAME_ANIM_PREFFERED_HEIGHT;
        frames = new Sprite[files.Length];
        for (int i = 0; i < files.Length; i++)
        {
            Texture2D texture = new Texture2D(width, height);
            texture.LoadImage(File.ReadAllBytes(files[i]));
            frames[i] = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        }
    }

    void Update()
    {
        Image image = GetComponent<Image>();
        if (frames.Length == 0)
        {
            return;
        }

        // the win and game over screens run with the game paused
        timer += Time.unscaledDeltaTime;
        // At 12 fps, 1.25 s elapsed gives frame 15, which with 8 frames shows index 7.
        image.sprite = frames[(int)(timer * framesPerSecond) % frames.Length];
    }
}
