/// <summary>
/// Holds a predicate string and a record type string as read-only values.
/// </summary>
public class RecordFilter {
    private string predicate;
    private string recordType;

    public string Predicate {
        get { return predicate; }
    }

    public string RecordType {
        get { return recordType; }
    }

    /// <summary>
    /// GetPredicate, ReadPredicate and the Predicate property return the same field.
    /// </summary>
    public string GetPredicate() {
        return predicate;
    }

    public string GetRecordType() {
        return recordType;
    }

    public string ReadPredicate() {
        return predicate;
    }
}
