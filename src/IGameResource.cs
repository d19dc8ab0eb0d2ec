/// <summary>
/// Read-write properties for a resource's URL, resourceType kind and completion flag.
/// </summary>
public interface IGameResource
{
    string Url { get; set; }
    resourceType Type { get; set; }
    bool IsDone { get; set; }
}
