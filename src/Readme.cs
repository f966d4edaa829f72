/*
 * Asset data for a readme: an icon, a title and headed text sections with optional link text and
 * URLs.
 */
using System;
using UnityEngine;

public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [Serializable]
    public class Section
    {
        public string heading, text, linkText, url; 
    }
}
