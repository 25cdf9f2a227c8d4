/*
 * Stores one contact's chat messages in a table shared by all contacts. The static constructor
 * hands the table's CREATE statement to SQLiteHelper.InitTable. Every row carries the contactId
 * given to the constructor, and each query filters on it. Each method passes Execute a name and a
 * lambda that fills and runs the command. The autoincrementing no column records arrival order,
 * which GetChatRecord sorts on.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace DataBase
{
    /// <summary>
    /// The stored messages of one chat (a person's id or a group's id), in the order they came.
    /// </summary>
    public class ChatRecord : DataBaseBase
    {
        private const string tableName = "ChatRecord";
        /// <summary>
        /// Column list shared by the INSERT and the SELECT. It leaves out contactid, which the
        /// insert adds itself, and no, which SQLite assigns. Its order must match the VALUES
        /// parameters in InsertChatRecord.
        /// </summary>
        private const string columns = "id,chatuserid,senderid,sendername,messagetype,chattype,txtmessage,filename,filepostfix,filemd5,filelocalpath,filedownloadpath,filetransferresult";
        private string contactId;

        static ChatRecord()
        {
            // Runs once per application domain, before the first ChatRecord is created, for all
            // contacts.
            SQLiteHelper.InitTable(dataBasePath, tableName, "CREATE TABLE " + tableName + "(" +
                "[no] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,[contactid] TEXT,[id] TEXT,[chatuserid] TEXT,[senderid] TEXT," +
                "[sendername] TEXT,[messagetype] TEXT,[chattype] TEXT,[txtmessage] TEXT,[filename] TEXT,[filepostfix] TEXT," +
                "[filemd5] TEXT,[filelocalpath] TEXT,[filedownloadpath] TEXT,[filetransferresult] INTEGER)");
        }

        public ChatRecord(string contactId)
        {
            this.contactId = contactId;
        }

        public void InsertChatRecord(CHATMESSAGE cm)
        {
            Execute("InsertChatRecord", cmd =>
            {
                cmd.CommandText = "INSERT INTO " + tableName + "(contactid," + columns + ") VALUES(@contactid,@id,@chatuserid,@senderid," +
                    "@sendername,@messagetype,@chattype,@txtmessage,@filename,@filepostfix,@filemd5,@filelocalpath,@filedownloadpath,@filetransferresult)";
                // contactid comes from the instance, not from the message, so the same CHATMESSAGE
                // saved through two instances is filed under both contacts.
                cmd.Parameters.AddWithValue("@contactid", contactId);
                cmd.Parameters.AddWithValue("@id", cm.Id);
                cmd.Parameters.AddWithValue("@chatuserid", cm.ChatUserId);
                cmd.Parameters.AddWithValue("@senderid", cm.SenderId);
                cmd.Parameters.AddWithValue("@sendername", cm.SenderName);
                cmd.Parameters.AddWithValue("@messagetype", cm.MessageType);
                cmd.Parameters.AddWithValue("@chattype", cm.ChatType);
                cmd.Parameters.AddWithValue("@txtmessage", cm.TxtMessage);
                cmd.Parameters.AddWithValue("@filename", cm.FileName);
                cmd.Parameters.AddWithValue("@filepostfix", cm.FilePostfix);
                cmd.Parameters.AddWithValue("@filemd5", cm.FileMd5);
                cmd.Parameters.AddWithValue("@filelocalpath", cm.FileLocalPath);
                cmd.Parameters.AddWithValue("@filedownloadpath", cm.FileDownLoadPath);
                cmd.Parameters.AddWithValue("@filetransferresult", cm.FileTransferResult);
                cmd.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Newest first: skips the newest <paramref name="start"/> messages and returns the next
        /// <paramref name="count"/>.
        /// </summary>
        public List<CHATMESSAGE> GetChatRecord(int start, int count)
        {
            List<CHATMESSAGE> list = new List<CHATMESSAGE>();
            Execute("GetChatRecord", cmd =>
            {
                // Example: start 20 and count 10 return the 21st to 30th newest rows, newest
                // first. Past the end, the list comes back empty.
                cmd.CommandText = "SELECT " + columns + " FROM " + tableName + " WHERE contactid=@contactid ORDER BY no DESC LIMIT @count OFFSET @start";
                cmd.Parameters.AddWithValue("@contactid", contactId);
                cmd.Parameters.AddWithValue("@count", count);
                cmd.Parameters.AddWithValue("@start", start);
                using (SQLiteDataReader r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        // The as string casts turn a NULL column (DBNull) into null instead of
                        // throwing.
                        list.Add(new CHATMESSAGE
                        {
                            Id = r["id"] as string,
                            ChatUserId = r["chatuserid"] as string,
                            SenderId = r["senderid"] as string,
                            SenderName = r["sendername"] as string,
                            MessageType = r["messagetype"] as string,
                            ChatType = r["chattype"] as string,
                            TxtMessage = r["txtmessage"] as string,
                            FileName = r["filename"] as string,
                            FilePostfix = r["filepostfix"] as string,
                            FileMd5 = r["filemd5"] as string,
                            FileLocalPath = r["filelocalpath"] as string,
                            FileDownLoadPath = r["filedownloadpath"] as string,
                            FileTransferResult = Convert.ToInt32(r["filetransferresult"])
                        });
                    }
                }
            });
            return list;
        }

        public void ClearChatRecord()
        {
            Execute("ClearChatRecord", cmd =>
            {
                // Removes every row for this contact only; other contacts' rows stay.
                cmd.CommandText = "DELETE FROM " + tableName + " WHERE contactid=@contactid";
                cmd.Parameters.AddWithValue("@contactid", contactId);
                cmd.ExecuteNonQuery();
            });
        }

        public bool DeleteChatRecord(string msgId)
        {
            // Returns what Execute reports for the command, unlike the other methods here, which
            // drop it.
            return Execute("DeleteChatRecord", cmd =>
            {
                // Message ids are matched within this contact, so the same id under another
                // contact is left alone. Every row of this contact with that id is deleted.
                cmd.CommandText = "DELETE FROM " + tableName + " WHERE contactid=@contactid AND id=@id";
                cmd.Parameters.AddWithValue("@contactid", contactId);
                cmd.Parameters.AddWithValue("@id", msgId);
                cmd.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// An upload's result, and the path the file can be downloaded from.
        /// </summary>
        public void UpdateFileSendResult(string msgId, int result, string fileDownLoadPath)
        {
            UpdateFileResult("UpdateFileSendResult", msgId, result, "filedownloadpath", fileDownLoadPath);
        }

        /// <summary>
        /// A download's result, and where the file was saved.
        /// </summary>
        public void UpdateFileReceiveResult(string msgId, int result, string fileLocalPath)
        {
            UpdateFileResult("UpdateFileReceiveResult", msgId, result, "filelocalpath", fileLocalPath);
        }

        /// <summary>
        /// Shared body of the send and receive updates; name is passed through to Execute.
        /// </summary>
        private void UpdateFileResult(string name, string msgId, int result, string pathColumn, string path)
        {
            Execute(name, cmd =>
            {
                // pathColumn is spliced into the SQL text rather than bound, so it must be a
                // column name; the two wrappers pass filedownloadpath or filelocalpath. Example:
                // UpdateFileSendResult(id, 1, p) sets filetransferresult=1 and filedownloadpath=p
                // on that message.
                cmd.CommandText = "UPDATE " + tableName + " SET filetransferresult=@result," + pathColumn + "=@path WHERE contactid=@contactid AND id=@id";
                cmd.Parameters.AddWithValue("@result", result);
                cmd.Parameters.AddWithValue("@path", path);
                cmd.Parameters.AddWithValue("@contactid", contactId);
                cmd.Parameters.AddWithValue("@id", msgId);
                cmd.ExecuteNonQuery();
            });
        }
    }
}
