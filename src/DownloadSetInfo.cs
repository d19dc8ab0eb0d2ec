/*
 * Another GameResource subtype that adds only an integer Version property.
 */
using UnityEngine;

public class DownloadSetInfo: GameResource {

    public DownloadSetInfo() {
    
    }

    public int Version {
        get;
        set;
    }



}
