/*
 * Binds a UI slider to a float held elsewhere. Each frame the getter callback pushes its value
 * into the slider, and user changes on the slider are passed to the setter callback. Tick markers
 * can be placed along the track as fractions of its width. Until OnSetValue and OnGetValue are
 * called, the slider drives nothing and reads nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DebugItem : MonoBehaviour
{
    public delegate float GetValueDelegate();

    public delegate void SetValueDelegate(float value);

    [SerializeField] private TextMeshProUGUI Text;
    [SerializeField] private Slider Slider;

    [SerializeField] private GameObject TickTemplate;
    [SerializeField] private RectTransform TicksRoot;

    public string Label
    {
        get { return Text.text; }
        set { Text.text = value; }
    }

    private SetValueDelegate setCallback;
    private GetValueDelegate getCallback;

    public void AddTick(float value, Color color)
    {
        var tick = Instantiate(TickTemplate);
        tick.SetActive(true);
        tick.GetComponentInChildren<Image>().color = color;
        tick.transform.SetParent(TicksRoot);
        tick.transform.localScale = Vector3.one;
        // The value is a fraction of the track width, so 0.5 on a 200-wide root puts the tick at x
        // = 100; values outside 0..1 land off the track.
        tick.GetComponent<RectTransform>().anchoredPosition = new Vector2(TicksRoot.rect.width * value, 0);
    }

    public void OnSetValue(SetValueDelegate callback)
    {
        // Only one setter is kept, so a later call replaces the earlier callback.
        setCallback = callback;
    }

    public void OnGetValue(GetValueDelegate callback)
    {
        getCallback = callback;
    }

    private void Awake()
    {
        Slider.onValueChanged.AddListener(OnValueChanged);
        TickTemplate.SetActive(false);
    }

    private void Update()
    {
        if (getCallback != null)
        {
            Slider.value = getCallback();
        }
    }

    private void OnValueChanged(float value)
    {
        if (setCallback != null)
        {
            setCallback(value);
        }
    }
}
