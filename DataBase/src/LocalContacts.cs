/*
 * Mirrors the address book in one table keyed by contact id. GetLocalContacts reads every row,
 * ReplaceLocalContacts swaps in a whole list, and the single-contact methods patch the table.
 * Every write goes through Write, an insert-or-replace, so inserting an id that already exists
 * overwrites it and updating an id that does not exist adds it.
 */
using Entity;
using System.Collections.Generic;
using System.Data.SQLite;

namespace DataBase
{
    /// <summary>
    /// The address book as last synced, so a start can load it without asking the server.
    /// Only the fields AddressBookDC copies back from it are kept.
    /// </summary>
    public class LocalContacts : DataBaseBase
    {
        private const string tableName = "LocalContacts";

        static LocalContacts()
        {
            SQLiteHelper.InitTable(dataBasePath, tableName, "CREATE TABLE " + tableName + "(" +
                "[id] TEXT PRIMARY KEY NOT NULL,[name] TEXT,[grouptag] TEXT,[sorttag] TEXT," +
                "[avatarurl] TEXT,[avatarmd5] TEXT,[departmentid] TEXT)");
        }

        public List<ContactInfo> GetLocalContacts()
        {
            List<ContactInfo> list = new List<ContactInfo>();
            Execute("GetLocalContacts", cmd =>
            {
                // There is no ORDER BY, so the list comes back in no set order.
                cmd.CommandText = "SELECT id,name,grouptag,sorttag,avatarurl,avatarmd5,departmentid FROM " + tableName;
                using (SQLiteDataReader r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        list.Add(new ContactInfo
                        {
                            Id = r["id"] as string,
                            Name = r["name"] as string,
                            GroupTag = r["grouptag"] as string,
                            SortTag = r["sorttag"] as string,
                            AvatarUrl = r["avatarurl"] as string,
                            AvatarMD5 = r["avatarmd5"] as string,
                            DepartmentId = r["departmentid"] as string
                        });
                    }
                }
            });
            return list;
        }

        /// <summary>
        /// The whole table becomes the given list, in one transaction.
        /// </summary>
        public void ReplaceLocalContacts(List<ContactInfo> contacts)
        {
            Execute("ReplaceLocalContacts", cmd =>
            {
                // The delete and the inserts share the transaction. If any Write throws, Commit is
                // skipped, disposing the transaction rolls the delete back, and Execute logs the
                // error, so the old rows stay. An empty list leaves the table empty, and an Id
                // that appears twice in the list keeps its last entry.
                using (SQLiteTransaction t = cmd.Connection.BeginTransaction())
                {
                    cmd.CommandText = "DELETE FROM " + tableName;
                    cmd.ExecuteNonQuery();
                    foreach (ContactInfo ci in contacts)
                    {
                        Write(cmd, ci);
                    }
                    t.Commit();
                }
            });
        }

        public void InsertLocalContact(ContactInfo ci)
        {
            // This is the same upsert as UpdateLocalContact, with no check that the id is new.
            Execute("InsertLocalContact", cmd => Write(cmd, ci));
        }

        public void UpdateLocalContact(ContactInfo ci)
        {
            // This is the same upsert as InsertLocalContact: an absent id is inserted, not
            // skipped.
            Execute("UpdateLocalContact", cmd => Write(cmd, ci));
        }

        public void DeleteLocalContact(string id)
        {
            Execute("DeleteLocalContact", cmd =>
            {
                cmd.CommandText = "DELETE FROM " + tableName + " WHERE id=@id";
                cmd.Parameters.AddWithValue("@id", id);
                cmd.ExecuteNonQuery();
            });
        }

        private static void Write(SQLiteCommand cmd, ContactInfo ci)
        {
            cmd.CommandText = "INSERT OR REPLACE INTO " + tableName + "(id,name,grouptag,sorttag,avatarurl,avatarmd5,departmentid)" +
                " VALUES(@id,@name,@grouptag,@sorttag,@avatarurl,@avatarmd5,@departmentid)";
            // ReplaceLocalContacts reuses one command for all rows. Without this clear, each call
            // would add a second set of same-named parameters on top of the previous row's.
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@id", ci.Id);
            cmd.Parameters.AddWithValue("@name", ci.Name);
            cmd.Parameters.AddWithValue("@grouptag", ci.GroupTag);
            cmd.Parameters.AddWithValue("@sorttag", ci.SortTag);
            cmd.Parameters.AddWithValue("@avatarurl", ci.AvatarUrl);
            cmd.Parameters.AddWithValue("@avatarmd5", ci.AvatarMD5);
            cmd.Parameters.AddWithValue("@departmentid", ci.DepartmentId);
            cmd.ExecuteNonQuery();
        }
    }
}
