/*
 * Base content model holding an id, URL, resource type and done flag; constructors that take a URL
 * derive the type from its extension.
 */
using System;
using System.Linq;



/// <summary>
/// Modello base degli elementi di contenuto
/// </summary>
public class GameResource:IGameResource{
    public String Id{get;set;}

    public String Url{get;set;}

    public resourceType Type{get;set;}

    public bool IsDone{get;set;}

    public GameResource(){
    }

    /// <summary>
    /// Leaves Id null and IsDone false.
    /// </summary>
    public GameResource(String url){
        this.Url = url;
        this.Type = getResourceType(url);
    }

    public GameResource(String url, String id){
        this.Id = id;
        this.Url = url;
        this.Type = getResourceType(url);
        this.IsDone = false;
    }
    /// <summary>
    /// isDownloaded sets the initial IsDone; DownloadManager passes whether the package folder
    /// already exists.
    /// </summary>
    public GameResource(String url, String id, Boolean isDownloaded){
        this.Id = id;
        this.Url = url;
        this.Type = getResourceType(url);
        this.IsDone = isDownloaded;
    }

    /// <summary>
    /// Metodo che preleva la tipologia della risorsa in base all'estensione dell'url
    /// </summary>
    /// <param name="_url"></param>
    private resourceType getResourceType(String _url){
        // Matches the text after the last '.' exactly and case-sensitively. a/b.world and x.worlds
        // both give world, x.PACK gives unknow, and a URL with no dot is matched whole. A null URL
        // throws.
        resourceType result = resourceType.unknow;

        switch (_url.Split('.').Last()){
            case "ep": result = resourceType.entry_point;
                break;
            case "pack": result = resourceType.package;
                break;
            case "world": result = resourceType.world;
                break;
            case "worlds": result = resourceType.world;
                break;
            case "upd": result = resourceType.update_info;
                break;
            case "info": result = resourceType.info;
                break;
            case "credits": result = resourceType.credits;
                break;
            default:
                break;

        }

        return result;
    }


    

}
