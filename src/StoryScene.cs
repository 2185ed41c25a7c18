/*
 * Plays a story scene against an audio clip whose playback time serves as the timeline, revealing
 * frames and text bubbles from StorySceneData items once their start times pass. Playback begins
 * after a startup delay, and items load lazily on the first played frame. The first frame with a
 * choice is recorded, so stopping early jumps straight to it and waits for a result. SkipLine
 * fast-forwards by raising Time.timeScale and the audio pitch until the next text item's start.
 * IsFinished turns true once the audio ends, every item is shown and any choice is answered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoryScene : MonoBehaviour
{
    /// <summary>
    /// StopCoroutine lowers the volume from 1 to 0 over this many seconds.
    /// </summary>
    private const float SoundFadeOutDuration = 1f;
    /// <summary>
    /// Time scale and pitch used while fast-forwarding; at 30, one real second covers 30 seconds of
    /// the scene.
    /// </summary>
    const float skipLineSpeed = 30f;
    public bool IsFinished { get { return stopped; } }
    public int ChoiceResult { get; private set; }
    public bool IsShowingChoice { get; private set; }
    [SerializeField] string SceneId;
    [SerializeField] float StartupDelay;
    [SerializeField] AudioSource Sound;
    [SerializeField] StoryFrame[] Frames;
    [SerializeField] StoryTextField[] TextFields;
    bool stopped;
    float delay;
    bool playedSound;
    float time;
    /// <summary>
    /// Set while time ran at a scale other than 1, so the first normal-speed frame afterwards
    /// resyncs the audio position once.
    /// </summary>
    bool wasNotNormalizedTime;
    /// <summary>
    /// Target timeline position for a skip; while it is above time, UpdateTime fast-forwards.
    /// </summary>
    float nextSkipTime;
    
    StorySceneData currentItem;
    bool skippedToChoice;
    bool isPaused = true;
    /// <summary>
    /// Index of the last shown item; -1 means none has been shown yet.
    /// </summary>
    int index = -1;
    List<StorySceneData> items;
    /// <summary>
    /// Item index and frame of the first choice frame; they stay -1 and null when the scene has no
    /// choice.
    /// </summary>
    int choiceItemIndex = -1;
    StoryFrame choiceFrame;
    /// <summary>
    /// Index into Frames of the last shown frame; each new-frame item advances it by one.
    /// </summary>
    int frameIndex = -1;
    
    public void Play()
    {
        isPaused = false;
        time = 0f;
        delay = 0f;
        index = -1;
        frameIndex = -1;
        currentItem = null;
        IsShowingChoice = false;
        if (Sound.clip == null)
            Debug.LogError("No sound is set for " + SceneId);
        Sound.volume = 1f;
    }

    public void Pause()
    {
        isPaused = true;
        Sound.Pause();
        Time.timeScale = 0f;
    }

    public void Resume()
    {
        isPaused = false;
        Sound.UnPause();
        Time.timeScale = 1f;
    }

    public void Stop(Action callback)
    {
        StartCoroutine(StopCoroutine(callback));
    }

    public void SkipLine()
    {
        // Ignores the request while an earlier skip is still running.
        if (nextSkipTime >= time)
            return;
        
        // Targets the first text item after the current one, passing over any frames on the way;
        // if no text item remains, it skips to just before the clip ends.
        for (int i = index + 1; i < items.Count; i++)
        {
            var item = items[i];
            if (!item.IsNewFrame)
            {
                nextSkipTime = item.StartTime;
                return;
            }
        }
        nextSkipTime = Sound.clip.length - 0.01f;
    }
    
    /// <summary>
    /// With a choice, it jumps to the choice frame, waits for a positive result and then half a
    /// second more; in every case it then fades the sound before marking the scene finished and
    /// calling back.
    /// </summary>
    IEnumerator StopCoroutine(Action callback)
    {
        if (choiceFrame != null)
        {
            SkipToChoiceFrame();
            // A result of 0 or less means no option has been picked yet.
            while (choiceFrame.ChoiceResult <= 0)
                yield return 0;

            yield return new WaitForSeconds(0.5f);
            ChoiceResult = choiceFrame.ChoiceResult;
        }
        
        var timer = SoundFadeOutDuration;
        // Uses scaled time, so the fade does not advance while Time.timeScale is 0.
        while (timer > 0f)
        {
            timer -= Time.deltaTime;
            Sound.volume = timer / SoundFadeOutDuration;
            yield return 0;
        }
        
        Sound.Stop();
        
        stopped = true;
        callback.Invoke();
    }
    
    private void Awake()
    {
        // Hides every bubble and frame so nothing shows before the timeline reaches it.
        for (int i = 0; i < TextFields.Length; i++)
            TextFields[i].gameObject.SetActive(false);
        
        for (int i = 0; i < Frames.Length; i++)
            Frames[i].gameObject.SetActive(false);
    }
    
    private void Update()
    {
        if (isPaused || stopped)
        {
            // Undoes a skip's speed-up if the scene is paused or stopped partway through it.
            if (Time.timeScale > 1f)
                Time.timeScale = 1f;
            
            return;
        }
        
        delay += Time.deltaTime;
        if (delay < StartupDelay)
            return;
        
        if (!playedSound)
        {
            Sound.Play();
            playedSound = true;
        }
        
        // Waits for the clip data, so the timeline does not advance until the clip has finished
        // loading.
        if (Sound.clip.loadState == AudioDataLoadState.Loading)
            return;
        
        UpdateTime();
        if (!skippedToChoice)
            PlayStory();
        
        // Finishing needs the audio stopped, the last item shown and any choice answered; the
        // result is then copied from the choice frame.
        if (!Sound.isPlaying && items != null && index >= items.Count - 1 && (choiceFrame == null || choiceFrame.ChoiceResult > 0))
        {
            if (choiceFrame != null)
            {
                ChoiceResult = choiceFrame.ChoiceResult;
            }
            stopped = true;
        }
    }

    private void UpdateTime()
    {
        // Example: time 2 and nextSkipTime 10 at scale 30 with a 1/60 s real frame give a scaled
        // delta of 0.5, so the skip lands after 16 frames, snaps to 10 and restores normal speed.
        if (nextSkipTime > time)
        {
            Time.timeScale = skipLineSpeed;
            time += Time.deltaTime;
            if (time >= nextSkipTime)
            {
                time = nextSkipTime;
                Sound.pitch = 1f;
                Time.timeScale = 1f;
            }
            else
            {
                Sound.pitch = skipLineSpeed;
            }
            Sound.time = time;
        }
        else
        {
            time += Time.deltaTime;
            // Clamped to stay 0.01 s inside the clip, the same margin SkipLine uses.
            time = Mathf.Clamp(time, 0f, Sound.clip.length - 0.01f);
            // Pitch follows the time scale so the audio keeps pace with a scaled timeline; the
            // audio position is written back each frame while the scale is not 1.
            Sound.pitch = Time.timeScale;
            if (Time.timeScale != 1f)
            {
                wasNotNormalizedTime = true;
                Sound.time = time;
            }
            else if (wasNotNormalizedTime)
            {
                wasNotNormalizedTime = false;
                Sound.time = time;
            }
        }
        
    }
    
    private void PlayStory()
    {
        InitializeData();
        HideCurrentTextIfExpired();
        // Shows every item already due, in order; several can appear in one frame after a skip or
        // a slow frame, each followed by an expiry check on the text.
        while (index < items.Count - 1 && items[index + 1].StartTime <= time)
        {
            ShowNextItem();
            HideCurrentTextIfExpired();
        }
    }

    private void HideCurrentTextIfExpired()
    {
        // An EndTime of 0 or less means the item stays until something replaces it.
        if (currentItem == null || currentItem.EndTime <= 0f)
            return;
        
        if (currentItem.EndTime <= time)
        {
            HideIfText(currentItem);
        }
    }

    private void SkipToChoiceFrame()
    {
        skippedToChoice = true;
        
        // Clears everything except choice frames, then moves time and audio to the choice item's
        // start; skippedToChoice keeps PlayStory from running again.
        foreach (var textField in TextFields)
            textField.Hide(null);
       
        for (int i = 0; i < Frames.Length; i++)
        {
            var frame = Frames[i];
            if (frame.HasChoice)
            {
                frame.Show((Action)null);
                IsShowingChoice = true;
            }
            else
            {
                frame.Hide(null);   
            }
        }
           
        var skippedData = items[choiceItemIndex];
        time = skippedData.StartTime;
        Sound.time = skippedData.StartTime;
    }
    
    private void InitializeData()
    {
        if (items != null)
            return;
        
        items = StorySceneDatabase.Instance.GetSceneData(SceneId);
        
        // i counts frames and j counts items, with each new-frame item mapped to the next entry of
        // Frames; the loop stops at the first frame that has a choice.
        for (int i = 0, j = 0; j < items.Count && i < Frames.Length; j++)
        {
            var item = items[j];
            if (item.IsNewFrame)
            {
                var frame = Frames[i];
                if (frame.HasChoice)
                {
                    choiceItemIndex = j;
                    choiceFrame = frame;
                    break;
                }
                i++;
            }
        }
    }

    private void ShowNextItem()
    {
        index++;
        if (index >= items.Count)
            return;

        var previous = currentItem;
        currentItem = items[index];
        if (currentItem.IsNewFrame)
        {
            // A new frame hides the previous item's bubble if that item was text.
            HideIfText(previous);
            
            frameIndex++;
            Frames[frameIndex].Show(GetFrameVisibleDuration(currentItem), items[index].Animation, GetFrameDuration(index), null);
            if (Frames[frameIndex].HasChoice)
            {
                IsShowingChoice = true;
            }
        }
        else
        {
            // BubbleIndex is 1-based; a bubble is hidden only when the next line moves to another
            // bubble, so lines in the same bubble replace each other.
            if (previous != null && !previous.IsNewFrame && previous.BubbleIndex != currentItem.BubbleIndex)
            {
                TextFields[previous.BubbleIndex - 1].Hide(null);
            }

            // The localization key is the item Id followed by "_TEXT".
            TextFields[currentItem.BubbleIndex - 1].Show(TextDatabase.GetLocalizedText(currentItem.Id + "_TEXT"));
        }
    }
    
    private void HideIfText(StorySceneData data)
    {
        if (data == null || data.IsNewFrame)
            return;
        
        TextFields[data.BubbleIndex - 1].Hide(null);
    }

    private float GetFrameVisibleDuration(StorySceneData current)
    {
        if (current.EndTime > 0f)
        {
            // Time left until EndTime, measured from now; 0 when the item has no end time.
            return current.EndTime - time;
        }
        return 0f;
    }

    /// <summary>
    /// Example: at time 5 with the next frame item starting at 12, this returns 7; with no later
    /// frame it uses the item's own span if it has an EndTime, or else the rest of the clip.
    /// </summary>
    private float GetFrameDuration(int index)
    {
        var currentTime = time;
        for (int i = index + 1; i < items.Count; i++)
        {
            if (items[i].IsNewFrame)
            {
                return items[i].StartTime - currentTime;
            }
        }

        if (items[index].EndTime > 0f)
        {
            return items[index].EndTime - items[index].StartTime;
        }

        return Sound.clip.length - currentTime;
    }
}
