// Stand-in for Unity's UI and TextMeshPro packages: the graphics keep their colour, text, value
// and faded alpha; nothing is drawn.
using System.Collections;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        Coroutine myFade;

        /// <summary>The alpha that CrossFadeAlpha fades, apart from the colour, as the canvas renderer keeps it.</summary>
        public float alpha { get; private set; } = 1;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            StopCoroutine(myFade);
            myFade = StartCoroutine(Fade(alpha, duration));
        }

        IEnumerator Fade(float target, float duration)
        {
            float start = alpha;
            for (float t = 0; t < duration; t += Time.deltaTime)
            {
                alpha = Mathf.Lerp(start, target, t / duration);
                yield return null;
            }
            alpha = target;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        public float minValue;
        public float maxValue = 1;
        [SerializeField] float myValue;

        public float value
        {
            get => myValue;
            set => myValue = value < minValue ? minValue : value > maxValue ? maxValue : value;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
