using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class AnimatedSprite : MonoBehaviour
{
    public float refreshTime = 0.2f;  //Time interval between frame changes
    [SerializeField]
    private SpriteRenderer rend;
    public AnimationFrames[] animations;
    public int currentIndex;
    public int frameIndex;

    void Start()
    {
        InvokeRepeating("NextFrame", refreshTime, refreshTime);
    }

    void NextFrame()
    {
        if (rend.enabled)
        {
            Sprite[] sprites = animations[currentIndex].GetFrames();
            frameIndex = ++frameIndex % sprites.Length; //incremento del frame, con il modulo resto nei limiti dell'array
            rend.sprite = sprites[frameIndex];
        }
    }

    /// <summary>
    /// funzione che permette di scegliere quale animazione avviare
    /// </summary>
    /// <param name="index"></param>
    public void StartAnimation(int index)
    {
        if (index == currentIndex)
        {
            return;
        }
        if (index >= 0 && index < animations.Length) //per evitare index out of range
        {
            currentIndex = index;
            frameIndex = 0;
        }
    }

    public float GetClipDuration()
    {
        return refreshTime * (animations[currentIndex].GetFrames().Length - 1);
    }

}
