namespace LazybonesCloudConsole
{
    /// <summary>
    /// A combo box entry: Name is shown, Value is what the code uses.
    /// </summary>
    public class ListItem
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
