/*
 * Holds the cover template, music player and shelf of one music player type, for MusicRoom to use.
 */
using UnityEngine;

public class MusicRoomObjectSet : MonoBehaviour
{
    public BaseCoverWindowItem CoverWindowItemTemplate;
    public BaseMusicPlayerObject MusicPlayer;
    public MusicShelf Shelf;
}
