using System;
using UnityEngine;

/// <summary>
/// Class used to works as a container of all the windows that represents the main gameplay map. 
/// By instantiating all in different parents, we have more controll over the sorting order, since the value they 
/// hold there is really low. Using this parents, we can also get a layer of depency, so windows can't use the z value to get over
/// others that doesn't belong to the same layer type.
/// </summary>
public class MapWindowManager : MonoBehaviour
{
	/// <summary>
	/// Throws when no manager exists. Check IsReady first.
	/// </summary>
	public static ScreenBlurEffect OverlayScreenBlurEffect
	{
		get
		{
			return instance.OverlayScreenBlur;
		}
	}

	public static bool IsReady
	{
		get
		{
			return ( instance != null );
		}
	}

	[SerializeField]
	private Transform MapWindowsRoot;
	[SerializeField]
	private Transform DispatchWindowsRoot;
	[SerializeField]
	private Transform DefaultWindowsRoot;
	[SerializeField]
	private Transform AffairsWindowsRoot;
	[SerializeField]
	private Transform TopWindowsRoot;
	[SerializeField]
	private Transform OverlayWindowsRoot;
	[SerializeField]
	private Transform OverlayTopWindowsRoot;
	[SerializeField]
	private ScreenBlurEffect OverlayScreenBlur;

	private static MapWindowManager instance;

	/// <summary>
	/// Method that will be called by the child windows on their "Awake" methods. It will place
	/// the window under the correct layer root.
	/// </summary>
	/// <param name="window">The window to attach to the manager, the container</param>
	/// <param name="layer">The target layer that this window will visible on</param>
	public static void AddWindow ( BaseWindow window, WindowsLayers layer )
	{
		// A window added before the manager's Awake is logged and left under its current parent.
		if ( !IsReady )
		{
			Debug.LogError ( "Trying to create window '" + window.name + "' when the Window manager is still not ready!" );
			return;
		}

		var root = GetRoot ( layer );
		// SetParent keeps world position by default, so local position and scale are reset to sit
		// at the root's origin at unit scale.
		window.transform.SetParent ( root );
		window.transform.localPosition = Vector3.zero;
		window.transform.localScale = Vector3.one;

		// Non-centred windows keep 180 units clear at the bottom of their anchors. Centred ones
		// fill the anchors exactly.
		if ( !window.IsCentered )
		{
			window.RectTransform.offsetMin = new Vector2 ( 0, 180 );
			window.RectTransform.offsetMax = new Vector2 ( 0, 0 );
		}
		else
		{
			window.RectTransform.offsetMin = new Vector2 ( 0, 0 );
			window.RectTransform.offsetMax = new Vector2 ( 0, 0 );
		}

		// The blur is decided by the window's own Layer, not by the layer argument.
		if ( window.Layer == WindowsLayers.Overlay )
		{
			var overlayWindow = window as IOverlayWindow;
			if ( overlayWindow != null )
				overlayWindow.ScreenBlurEffect = instance.OverlayScreenBlur;
		}
	}

	private static Transform GetRoot ( WindowsLayers layer )
	{
		switch ( layer )
		{
			case WindowsLayers.Map:
				return instance.MapWindowsRoot;

			case WindowsLayers.Dispatch:
				return instance.DispatchWindowsRoot;

			case WindowsLayers.Default:
				return instance.DefaultWindowsRoot;

			case WindowsLayers.Affairs:
				return instance.AffairsWindowsRoot;

			case WindowsLayers.Top:
				return instance.TopWindowsRoot;

			case WindowsLayers.Overlay:
				return instance.OverlayWindowsRoot;

			case WindowsLayers.OverlayTop:
				return instance.OverlayTopWindowsRoot;

			default:
				// Any layer value not listed here throws.
				throw new ApplicationException ( "Invalid layer: " + layer );
		}
	}

	//-----------------------------------
	// Lifecycle
	//-----------------------------------
	private void Awake ( )
	{
		// The most recently awakened manager is the one every static call uses.
		instance = this;
	}
	private void OnDestroy ( )
	{
		instance = null;
	}
}
