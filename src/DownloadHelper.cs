using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads the lists that DownloadManager downloads: the entry point has one "id;path" line per
/// package, a package file one resource path per line.
/// </summary>
public class DownloadHelper
{
    public DownloadHelper()
    {
    }

    public List<KeyValuePair<String, String>> GetUrlResourceList(EntryPoint entryPoint)
    {
        List<KeyValuePair<String, String>> packages = new List<KeyValuePair<String, String>>();
        foreach (String line in readLines(entryPoint.Url))
        {
            String[] values = line.Split(';');
            packages.Add(new KeyValuePair<String, String>(values[0].Trim(), values[1].Trim()));
        }
        return packages;
    }

    /// <summary>
    /// Each path is read from streamAssetsPath + path and named by its file name; pictures are
    /// images, the rest take their type from the extension.
    /// </summary>
    public List<GameResource> GetActualPackageResources(GameResource package, String streamAssetsPath)
    {
        List<GameResource> resources = new List<GameResource>();
        foreach (String path in readLines(package.Url))
        {
            GameResource resource = new GameResource(streamAssetsPath + path, Path.GetFileName(path));
            String extension = Path.GetExtension(path).ToLower();
            if (extension == ".png" || extension == ".jpg")
                resource.Type = resourceType.image;
            resources.Add(resource);
        }
        return resources;
    }

    private List<String> readLines(String url)
    {
        WWW www = new WWW(url);
        while (!www.isDone) { }

        List<String> lines = new List<String>();
        foreach (String line in www.text.Split('\n'))
        {
            if (line.Trim() != String.Empty)
                lines.Add(line.Trim());
        }
        return lines;
    }
}
