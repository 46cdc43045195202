public interface IItem
{
    string id { get; } // unique id of items you have.
    string name { get; } // name of item
}
