/*
 * A GameResource whose constructor fetches its list of (key, URL) pairs immediately, through a new
 * DownloadHelper.
 */
using System;
using System.Collections.Generic;

public class EntryPoint : GameResource {

    public List<KeyValuePair<String, String>> UrlResourceList;
    
    public EntryPoint(String url):
        base(url){

        DownloadHelper helper = new DownloadHelper();

        UrlResourceList = helper.GetUrlResourceList(this);

		        
    }
	
}
