/// <summary>
/// Holds a CK_Record and a CK_Database. SetDatabase and AssignDatabase both overwrite the database,
/// while the record only has getters.
/// </summary>
public class RecordContext {
    private CK_Record record;
    private CK_Database database;

    public void SetDatabase(CK_Database database) {
        this.database = database;
    }

    public CK_Record Record {
        get { return record; }
    }

    public CK_Database Database {
        get { return database; }
    }

    public void AssignDatabase(CK_Database database) {
        this.database = database;
    }

    public CK_Record GetRecord() {
        return record;
    }

    public CK_Database GetDatabase() {
        return database;
    }

    /// <summary>
    /// Database, GetDatabase and ReadDatabase return the same field, and Record, GetRecord and
    /// ReadRecord do likewise.
    /// </summary>
    public CK_Database ReadDatabase() {
        return database;
    }

    public CK_Record ReadRecord() {
        return record;
    }
}
