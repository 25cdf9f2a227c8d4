/*
 * Keeps the chat list in one table of the shared database file, one row per chat id, and hands it
 * back newest first. Each call runs through DataBaseBase.Execute on its own connection, so a
 * failed call is logged and not thrown. After a failure, reads return whatever rows they had
 * already collected and writes change nothing. ReplaceChattingContact creates or fully overwrites
 * a row, while UpdateIsUnread only changes the mark of a row that already exists.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace DataBase
{
    /// <summary>
    /// The chat list (people and groups), most recent chat first, with its unread marks.
    /// </summary>
    public class ChattingContacts : DataBaseBase
    {
        private const string tableName = "ChattingContacts";

        static ChattingContacts()
        {
            // Reading dataBasePath runs the base static constructor first, so the file exists
            // before the table check. A table that is already present is kept as it is, whatever
            // its columns.
            SQLiteHelper.InitTable(dataBasePath, tableName, "CREATE TABLE " + tableName + "(" +
                "[id] TEXT PRIMARY KEY NOT NULL,[name] TEXT,[avatarurl] TEXT,[groupid] TEXT,[groupname] TEXT," +
                "[isunread] INTEGER,[lastchatmessagetime] INTEGER)");
        }

        public List<ContactInfo> GetChattingContacts()
        {
            List<ContactInfo> list = new List<ContactInfo>();
            Execute("GetChattingContacts", cmd =>
            {
                // Times are stored as DateTime ticks, so sorting the integers in descending order
                // puts the latest chat first; rows with equal ticks come back in no set order.
                cmd.CommandText = "SELECT id,name,avatarurl,groupid,groupname,isunread,lastchatmessagetime FROM " + tableName + " ORDER BY lastchatmessagetime DESC";
                using (SQLiteDataReader r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        // Only a stored 1 reads as unread, so after UpdateIsUnread(id, 2) the chat
                        // shows as read. A NULL isunread or lastchatmessagetime makes Convert
                        // throw; Execute logs it and the rows read before it are returned. The
                        // time is rebuilt from its ticks with DateTimeKind.Unspecified, whatever
                        // Kind was saved.
                        list.Add(new ContactInfo
                        {
                            Id = r["id"] as string,
                            Name = r["name"] as string,
                            AvatarUrl = r["avatarurl"] as string,
                            GroupId = r["groupid"] as string,
                            GroupName = r["groupname"] as string,
                            IsUnread = Convert.ToInt32(r["isunread"]) == 1,
                            LastChatMessageTime = new DateTime(Convert.ToInt64(r["lastchatmessagetime"]))
                        });
                    }
                }
            });
            return list;
        }

        public void ReplaceChattingContact(ContactInfo ci)
        {
            Execute("ReplaceChattingContact", cmd =>
            {
                // id is the primary key, so a second call with the same Id replaces the whole row,
                // and fields left null in ci become NULL.
                cmd.CommandText = "INSERT OR REPLACE INTO " + tableName + "(id,name,avatarurl,groupid,groupname,isunread,lastchatmessagetime)" +
                    " VALUES(@id,@name,@avatarurl,@groupid,@groupname,@isunread,@lastchatmessagetime)";
                cmd.Parameters.AddWithValue("@id", ci.Id);
                cmd.Parameters.AddWithValue("@name", ci.Name);
                cmd.Parameters.AddWithValue("@avatarurl", ci.AvatarUrl);
                cmd.Parameters.AddWithValue("@groupid", ci.GroupId);
                cmd.Parameters.AddWithValue("@groupname", ci.GroupName);
                cmd.Parameters.AddWithValue("@isunread", ci.IsUnread ? 1 : 0);
                cmd.Parameters.AddWithValue("@lastchatmessagetime", ci.LastChatMessageTime.Ticks);
                cmd.ExecuteNonQuery();
            });
        }

        public void DeleteChattingContacts(string id)
        {
            Execute("DeleteChattingContacts", cmd =>
            {
                cmd.CommandText = "DELETE FROM " + tableName + " WHERE id=@id";
                cmd.Parameters.AddWithValue("@id", id);
                cmd.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// isUnread: 1 unread, 0 read.
        /// </summary>
        public void UpdateIsUnread(string id, int isUnread)
        {
            Execute("UpdateIsUnread", cmd =>
            {
                // An id with no row updates nothing and raises no error.
                cmd.CommandText = "UPDATE " + tableName + " SET isunread=@isunread WHERE id=@id";
                cmd.Parameters.AddWithValue("@isunread", isUnread);
                cmd.Parameters.AddWithValue("@id", id);
                cmd.ExecuteNonQuery();
            });
        }
    }
}
