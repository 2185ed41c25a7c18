/*
 * Applies a cover texture and a description text to a cassette box.
 */
using TMPro;
using UnityEngine;

public class CassetteBox : MonoBehaviour
{
    [SerializeField] private TextMeshPro Description;
    [SerializeField] private MeshRenderer CoverMesh;
    [SerializeField] private Transform CassettePlaceholder;

    public void Initialize(Texture2D cover, string description)
    {
        CoverMesh.material.mainTexture = cover;
        Description.text = description;
    }
}
