/*
 * Reports whether a special assignment was done. Show opens the window and starts a coroutine that
 * clears old report items and sets the title, message and mayor image from IsDone. After one
 * second it adds a single report line, reveals the image list and plays a sound.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;

public class SpecialAssignmentReportWindow : BaseWindowSingleton<SpecialAssignmentReportWindow>
{
    [SerializeField]
    TextMeshProUGUI Title;
    [SerializeField]
    TextMeshProUGUI Message;

    [SerializeField]
    [Space(20)]
    Transform ReportListRoot;
    [SerializeField]
    CrimeReportItem ReportItemTemplate;
    [SerializeField]
    Animator ImageListAnimator;

    [SerializeField]
    SVGImage AssignmentVectorImage;
    [SerializeField]
    Image ResultImage;

    [SerializeField]
    AudioSource Sound;

    /// <summary>
    /// Items instantiated by this window; ClearAll destroys them so each Show starts empty.
    /// </summary>
    List<CrimeReportItem> reportItems = new List<CrimeReportItem>();
    static int ImageHash = Animator.StringToHash("Image1");


    public void Show(SpecialAssignment assignment)
    {
        Open();
        StartCoroutine(Initialize(assignment));
    }

    IEnumerator Initialize(SpecialAssignment assignment)
    {        
        ClearAll();

        Title.text = assignment.Title;
        AssignmentVectorImage.vectorGraphics = assignment.VectorImage;
        if (assignment.IsDone)
        {
            Message.text = TextDatabase.GetLocalizedText("AssignmentFinishedMessage");
            ResultImage.sprite = Resources.Load<Sprite>("Messages/SpecialEvents/MayorSatisfied");
        }
        else
        {
            Message.text = TextDatabase.GetLocalizedText("AssignmentFailedMessage");
            ResultImage.sprite = Resources.Load<Sprite>("Messages/SpecialEvents/MayorDisappointed");
        }

        // The one-second delay runs after the window is open, so the verdict text shows before the
        // report line.
        yield return new WaitForSeconds(1f);

        if(assignment.IsDone)
        {
            AddReportItem(TextDatabase.GetLocalizedText("AssignmentFinishedTitle"),true);
        }
        else
        {
            AddReportItem(TextDatabase.GetLocalizedText("AssignmentFailedTitle"), false);
        }

        // Sets the Image1 flag on the image list animator, using the hash computed once above.
        ImageListAnimator.SetBool(ImageHash, true);
        Sound.Play();
    }

    void ClearAll()
    {
        foreach (CrimeReportItem item in reportItems)
        {
            Destroy(item.gameObject);
        }
        reportItems.Clear();

        // Hides the list's parent until AddReportItem adds a line and shows it again.
        ReportListRoot.parent.gameObject.SetActive(false);
    }

    void AddReportItem(string text,bool isGood)
    {
        ReportListRoot.parent.gameObject.SetActive(true);
        CrimeReportItem item = Instantiate(ReportItemTemplate.gameObject).GetComponent<CrimeReportItem>();

        item.transform.SetParent(ReportListRoot);
        // Scale is reset after reparenting, since SetParent keeps world scale by default.
        item.transform.localScale = new Vector3(1, 1, 1);
        item.Initialize(text,isGood);
        item.Show();
        reportItems.Add(item);
    }

}
