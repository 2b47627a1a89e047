/*
 * Renders a full-screen ripple for three seconds each time the component is enabled.
 * PostEffectBase builds the material from the shader on first use. WaterEffect feeds it the wave
 * settings and the distance travelled each frame. A TimeClock timer named waterEffect then
 * disables the component, which stops the effect.
 */
using UnityEngine;
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class PostEffectBase : MonoBehaviour {
    public Shader shader;
    private Material _material;

    public Material _Material {
        get {
            // A null result is not cached, so creation is retried on each access while the shader
            // is missing or unsupported.
            if (_material == null) {
                _material = GenerateMaterial(shader);
            }
            return _material;
        }
    }

    protected Material GenerateMaterial(Shader shader) {
        if (shader == null) {
            return null;
        }
        if (!shader.isSupported) {
            return null;
        }
        Material m = new Material(shader);
        // DontSave keeps this runtime material out of saved scenes.
        m.hideFlags = HideFlags.DontSave;
        if (m) {
            return m;
        } else {
            return null;
        }
    }
}
public class WaterEffect : PostEffectBase
{
    public float distanceFactor = 60.0f;
    public float timeFactor = -30.0f;
    public float totalFactor = 6.0f;
    public float waveWidth = 0.25f;
    public float waveSpeed = .5f;

    private Vector4 startPos = new Vector4(0.5f, 0.5f, 0, 0);
    private float waveStartTime;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Without a material (no shader, or one the device cannot run) the frame passes through.
        if (_Material == null)
        {
            Graphics.Blit(source, destination);
            return;
        }
        // Distance grows linearly from enable: with waveSpeed 0.5, after 2 s it is 1.0.
        float curWaveDis = (Time.time - waveStartTime) * waveSpeed;
        _Material.SetFloat("_distanceFactor", distanceFactor);
        _Material.SetFloat("_timeFactor", timeFactor);
        _Material.SetFloat("_totalFactor", totalFactor);
        _Material.SetFloat("_waveWidth", waveWidth);
        _Material.SetFloat("_curWaveDis", curWaveDis);
        _Material.SetVector("_startPos", startPos);
        Graphics.Blit(source, destination, _Material);
    }

    void OnEnable()
    {
        // Cancelling any pending timer first means re-enabling restarts the full three seconds.
        if (SingletonMono<TimeClock>.Instance.Contains("waterEffect"))
            SingletonMono<TimeClock>.Instance.Cancel("waterEffect");
        // Integer division: a width of 1081 gives 540, so the start is about 0.4995, the screen
        // centre.
        float scrPoswidth =  Screen.width / 2;
        float scrPoswHeight = Screen.height / 2;
        // 计算波纹起点（屏幕坐标转UV坐标）
        startPos = new Vector4(scrPoswidth / Screen.width, scrPoswHeight / Screen.height, 0, 0);
        waveStartTime = Time.time;
        SingletonMono<TimeClock>.Instance.New("waterEffect", 3f,WaterEffectEnd);
    }

    void WaterEffectEnd()
    {
        enabled = false;
    }
}
