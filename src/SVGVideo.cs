/*
 * Plays a sequence of SVG assets loaded from Resources by numbered name, advancing one frame every
 * 1/FrameRate seconds from StartFrame to EndFrame. With PreloadFrames on, async requests sit in a
 * 100-slot ring buffer. In that buffer, currentFrameRequestIndex marks the next frame to show, and
 * nextRequestIndex marks the slot for the next request. Each frame shown frees its slot for one
 * more request. Without preloading, each frame is loaded synchronously. Disabling the component
 * releases the graphic and unloads unused assets.
 */
using SVGImporter;
using UnityEngine;
using UnityStandardAssets.CinematicEffects;

public class SVGVideo : MonoBehaviour {
    [SerializeField]
    private string AssetRoot = "Videos/Intro SVG/FINAL_";
    [SerializeField]
    private int StartFrame = 0;
    [SerializeField]
    private int EndFrame = 100;
    [SerializeField]
    private float FrameRate = 5f;

    [SerializeField]
    private SVGRenderer Renderer;
    [SerializeField]
    private bool PreloadFrames;
    [SerializeField]
    private AntiAliasing Antialiasing;

    private ResourceRequest[] requests = new ResourceRequest[100];
    private float timeBetweenFrames;
    private float time;
    private int currentFrame;

    private int currentFrameRequestIndex;
    private int nextRequestIndex;
    private int lastPreloadedFrame;

    private void Start() {
        timeBetweenFrames = 1f / FrameRate;
        currentFrame = StartFrame;

        LoadAnSetFrame(currentFrame);

        if (PreloadFrames) {
            // This fills every slot with frames from StartFrame+1 onward, so both indices wrap
            // back to 0 and lastPreloadedFrame ends at StartFrame+100.
            for (int i = currentFrame + 1; i <= currentFrame + requests.Length; ++i) {
                PreloadImage(i);
            }
        }
    }

    private void Update() {
        time += Time.deltaTime;
        // Subtracting one interval keeps the remainder, so at most one frame advances per Update
        // and a slow frame delays the sequence rather than skipping images.
        if (time > timeBetweenFrames && currentFrame < EndFrame) {
            if (PreloadFrames) {
                ResourceRequest request = requests[currentFrameRequestIndex];
                // Wait till we're done with the current frame
                if (!request.isDone) {
                    return;
                }
            }

            currentFrame++;
            time -= timeBetweenFrames;

            if (PreloadFrames) {
                SetFrameWithPreloading();
            } else {
                LoadAnSetFrame(currentFrame);
            }
        }
    }

    private void SetFrameWithPreloading() {
        SVGAtlas.ClearCache();

        SVGAsset asset = (requests[currentFrameRequestIndex].asset as SVGAsset);
        Renderer.vectorGraphics = asset;

        currentFrameRequestIndex++;
        if (currentFrameRequestIndex >= requests.Length) {
            currentFrameRequestIndex = 0;
        }

        if (lastPreloadedFrame < EndFrame) {
            lastPreloadedFrame++;
            PreloadImage(lastPreloadedFrame);
        }
    }

    private void PreloadImage(int frame) {
        string name = GetAssetName(frame);
        requests[nextRequestIndex] = Resources.LoadAsync<SVGAsset>(name);

        nextRequestIndex++;
        if (nextRequestIndex >= requests.Length) {
            nextRequestIndex = 0;
        }

        lastPreloadedFrame = frame;
    }

    private void LoadAnSetFrame(int frame) {
        SVGAtlas.ClearCache();

        SVGAsset asset = Resources.Load<SVGAsset>(GetAssetName(frame));
        Renderer.vectorGraphics = asset;
    }

    private string GetAssetName(int frame) {
        // The frame number is zero-padded to five digits, so frame 42 appends "00042" to
        // AssetRoot.
        return AssetRoot + string.Format("{0:00000}", frame);
    }

    private void OnEnable() {
        // Anti-aliasing is switched on only at FX quality 2 or higher.
        if (Antialiasing != null && GameSettings.Current.FXQuality >= 2) {
            Antialiasing.enabled = true;
        }
    }

    private void OnDisable() {
        if (Antialiasing != null) {
            Antialiasing.enabled = false;
        }
        Renderer.vectorGraphics = null;
        Resources.UnloadUnusedAssets();
    }
}
