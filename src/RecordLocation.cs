/// <summary>
/// Holds a CK_RecordID and a CK_Database. The record ID is read-only, while SetDatabase,
/// UpdateDatabase and ChangeDatabase each replace the database with the given value, including
/// null.
/// </summary>
public class RecordLocation {
    private CK_RecordID recordId;
    private CK_Database database;

    public void SetDatabase(CK_Database database) {
        this.database = database;
    }

    public CK_Database GetDatabase() {
        return database;
    }

    public CK_Database Database {
        get { return database; }
    }

    public void UpdateDatabase(CK_Database database) {
        this.database = database;
    }

    public CK_RecordID RecordID {
        get { return recordId; }
    }

    public CK_RecordID GetRecordId() {
        return recordId;
    }

    /// <summary>
    /// Database, GetDatabase and ReadDatabase all return the same field.
    /// </summary>
    public CK_Database ReadDatabase() {
        return database;
    }

    public void ChangeDatabase(CK_Database database) {
        this.database = database;
    }
}
