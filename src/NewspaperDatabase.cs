/*
 * Holds newspaper records as a lazily loaded data asset and returns the records that belong to one
 * paper.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewspaperDatabase : BaseDatabase<NewspaperDatabase, NewspaperData>
{
    // Constants
    private const string AssetName = "Data/NewspaperDatabase";
    private const string MenuName = "This is the Police/Data/Newspaper Database...";

    // Statics
    private static NewspaperDatabase instance;

    // Privates
    private List<NewspaperData> tempList = new List<NewspaperData>();

    public List<NewspaperData> GetTitlesOfNewspaper(NewspaperTypes paper)
    {
        // The same list instance is cleared and refilled on every call, so a result stays valid
        // only until the next call; a caller that keeps it must copy it.
        tempList.Clear();
        for (var i = 0; i < Items.Length; i++)
        {
            if (Items[i].Paper == paper)
            {
                tempList.Add(Items[i]);
            }
        }
        return tempList;
    }

    // Getters
    public static NewspaperDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                instance = DataAssetManager.LoadOrCreateDataAsset<NewspaperDatabase>(AssetName);
            }
            return instance;
        }
    }
}
