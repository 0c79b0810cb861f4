namespace SmartKey
{
    /// <summary>
    /// One row of the load list; Item_Desp is the file name it shows.
    /// </summary>
    public class List_Item_Element
    {
        public string Item_Desp { get; set; }
    }
}
