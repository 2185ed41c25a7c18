/*
 * Stores the employee entries as a lazily loaded singleton asset, together with the name colors
 * and sprites used to show cops and detectives. It resolves portraits by employee id through
 * MyResourceManager, and adds an editor command that marks every employee as preset on a random
 * shift.
 */
using UnityEngine;

public class EmployeeDatabase : BaseDatabase<EmployeeDatabase, EmployeeData>
{
    private const string AssetName = "Data/EmployeeDatabase";
    private const string MenuName = "This is the Police/Data/Employee Database...";

    public Color CopNameColor;
    public Color DetectiveNameColor;

    public Sprite CopBackgroundUnknow;
    public Sprite CopBackgroundPolitical1;
    public Sprite CopBackgroundPolitical2;
    public Sprite DetectiveBackgroundUnknow;
    public Sprite DetectiveBackgroundPolitical1;
    public Sprite DetectiveBackgroundPolitical2;

    public Sprite[] EnergyLevels;
    public Sprite[] Badges;

    public Sprite AcademyIcon;
    public Sprite BarbecueIcon;
    public Sprite FiredIcon;
    public Sprite HomeIcon;
    public Sprite ShiftAIcon;
    public Sprite ShiftBIcon;
    public Sprite ToShiftAIcon;
    public Sprite ToShiftBIcon;

    private static EmployeeDatabase instance = null;

    /// <summary>
    /// The id is appended without an extension, so "cop_01" becomes "Portraits/cop_01".
    /// </summary>
    public static string GetEmployeePortraitPath(string id)
    {
        return "Portraits/" + id;
    }

    public Sprite GetEmployeePortrait(string id)
    {
        // This returns null when the path is neither in the bundled resources list nor in the
        // asset server cache.
        return MyResourceManager.LoadSprite(GetEmployeePortraitPath(id));
    }

    /// <summary>
    /// ContextMenu exposes this method in the Inspector's context menu for the asset.
    /// </summary>
    [ContextMenu("AddEveryoneToPreset")]
    public void AddEveryoneToPreset()
    {
        foreach (var emp in Items)
        {
            emp.IsPreset = true;
            // Random.Range with ints excludes the upper bound, so it yields 0 to 99. Values 51 to
            // 99 (49 of the 100) pick shift A, and values 0 to 50 (51 of the 100) pick shift B.
            if (Random.Range(0, 100) > 50)
            {
                emp.PresetShift = Shifts.A;
            }
            else
            {
                emp.PresetShift = Shifts.B;
            }
        }
    }

    public static EmployeeDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                instance = DataAssetManager.LoadOrCreateDataAsset<EmployeeDatabase>(AssetName);
            }
            return instance;
        }
    }
}
