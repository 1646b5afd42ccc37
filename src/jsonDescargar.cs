/*
 * Plain classes that JsonUtility fills from the downloaded lists. jsonDatos holds a videolist of
 * Video entries, each with its flavors, and jsonImagenes holds listimages of ImagenesWP. Field
 * names must match the JSON keys exactly, and a missing key leaves its field at the default value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Runtime.Serialization.Json;
using UMP;

[Serializable]
public class jsonDatos
{
    public List<Video> videolist;

    public jsonDatos() { }
}

[Serializable]
public class Video
{
    public string id;
    public string name;
    public string description;
    public string thumbnail;
    public List<Flavor> flavors;

    public Video() { }
}

[Serializable]
public class Flavor
{
    public string idNum;
    public int bitrate;
    public int size;
    public string flavorId;
    public int width;
    public int height;
    public string tags;
    public bool isOriginal;

    public Flavor() { }
}

[Serializable]
public class jsonImagenes
{
    public List<ImagenesWP> listimages;

    public jsonImagenes() { }
}

[Serializable]
public class ImagenesWP
{
    public string id;
    public string name;
    public string title;
    public string description;
    public string path;
    public string thumbnail;

    public ImagenesWP() { }
}
