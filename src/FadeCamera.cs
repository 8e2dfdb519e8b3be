/*
 * Draws a black full-screen overlay whose opacity eases toward 1 while IsFadeOn is set and toward
 * 0 while it is not.
 */
using UnityEngine;

public class FadeCamera : MonoBehaviour
{
    private float _alpha;
    private Texture2D _texture;
    [HideInInspector]
    public bool IsFadeOn;

    private void Start()
    {

        // A 1x1 texture is stretched over the whole screen; alpha starts at 0, so nothing shows at
        // first.
        _texture = new Texture2D(1, 1);
        _texture.SetPixel(0, 0, new Color(0, 0, 0, _alpha));
        _texture.Apply();
    }

    private void Update()
    {
        if (!IsFadeOn)
        {
            if (_alpha > 0)
            {
                print("FalseIsFade + _alpha" + IsFadeOn + _alpha);
                // Alpha changes by 0.2 per second, so a full fade either way takes five seconds,
                // and clamping keeps alpha within 0 to 1.
                _alpha -= Time.deltaTime * 0.2f;
                if (_alpha < 0)
                {
                    _alpha = 0;
                }

                _texture.SetPixel(0, 0, new Color(0, 0, 0, _alpha));
                // Apply uploads the changed pixel; without it the drawn texture keeps the old
                // alpha.
                _texture.Apply();
            }
        }

        if (IsFadeOn)
        {
            if (_alpha < 1)
            {
                print("TrueIsFade + _alpha" + IsFadeOn + _alpha);
                _alpha += Time.deltaTime * 0.2f;
                if (_alpha > 1)
                {
                    _alpha = 1;
                }
                _texture.SetPixel(0, 0, new Color(0, 0, 0, _alpha));
                _texture.Apply();

            }
        }
      

    }

    public void OnGUI()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _texture);
    }
}
