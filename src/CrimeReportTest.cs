/*
 * Opens the crime report window's test display one second after the scene starts.
 */
using System.Collections;
using UnityEngine;

public class CrimeReportTest : MonoBehaviour 
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1.0f);
        CrimeReportWindow.Instance.ShowTest();
    }
}
