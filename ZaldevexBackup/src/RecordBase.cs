using System.Linq;

/// <summary>
/// Subclasses get three read-only strings, all set once here during construction.
/// </summary>
public abstract class RecordBase {
    protected readonly string Name;
    protected readonly string Token;
    protected readonly string Alias;
    protected RecordBase(string productFilePath, string website) {
        Name = productFilePath;
        // Token comes from the resource table, not from a constructor argument.
        Token = StringResources.Lookup(123582180);
        Alias = website;
    }
}
