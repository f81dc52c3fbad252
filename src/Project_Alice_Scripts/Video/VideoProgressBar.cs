/*
 * Progress bar for a VideoPlayer: Update fills the Image by the fraction of frames played, and
 * clicking or dragging on the bar seeks to the matching frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.EventSystems;


public class VideoProgressBar : MonoBehaviour, IDragHandler, IPointerDownHandler
{
    [SerializeField]
    private VideoPlayer videoPlayer;

    private Image progress;
    void Awake()
    {
        progress = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Skipped while frameCount is 0, which avoids dividing by zero before the clip's length is
        // known.
        if(videoPlayer.frameCount > 0)
        {
            progress.fillAmount = videoPlayer.frame / (float)videoPlayer.frameCount;
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        TrySkip(eventData);
    }

    // you can click on this
    public void OnPointerDown(PointerEventData eventData)
    {
        TrySkip(eventData);
    }
    private void TrySkip(PointerEventData eventData)
    {
        Vector2 localPoint;
        // A null camera suits a Screen Space Overlay canvas. InverseLerp clamps to 0–1, so with
        // xMin -100, xMax 100 and a pointer at 50 the share is 0.75, and a 400-frame video seeks
        // to frame 300.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(progress.rectTransform, eventData.position, null, out localPoint))
        {
            float pct = Mathf.InverseLerp(progress.rectTransform.rect.xMin , progress.rectTransform.rect.xMax, localPoint.x);
            SkipToPercent(pct);
        }
    }

    private void SkipToPercent(float pct)
    {
        var frame = videoPlayer.frameCount * pct;
        videoPlayer.frame = (long)frame;
    }
}
