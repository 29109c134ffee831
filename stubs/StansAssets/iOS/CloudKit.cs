// Stand-in for CK_Database, CK_Record and CK_RecordID (Stan's Assets iOS Native, CloudKit): the game only names these types (no record is ever loaded: iCloud not available).
public class CK_Database
{
}

public class CK_Record
{
}

public class CK_RecordID
{
}
