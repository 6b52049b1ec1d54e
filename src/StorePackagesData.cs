/// <summary>
/// Plain holder for a store package's ID, title and price text.
/// </summary>
public class StorePackagesData
{
    public string ID;
    public string Title;
    public string price;

    public StorePackagesData()
    {
        
    }
}
