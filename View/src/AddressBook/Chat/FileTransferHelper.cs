/*
 * Starts document transfers for chat messages and registers each message in ChatDC's pending
 * tables, keyed by the file's MD5. A send copies the local file into the upload document folder
 * under its MD5 name on a background task, then writes a pipe command naming it. A receive writes
 * a pipe command with the download path at once. Group and one-to-one chats differ only in the ID
 * field name and the command number.
 */
using Common;
using DataCache;
using Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using View.Pipe;

namespace View.AddressBook.Chat
{
    public class FileTransferHelper
    {
        /// <summary>
        /// Returns as soon as the task is started, so FileTransferResult changes only later, on the
        /// task's thread.
        /// </summary>
        public static void SendFile(CHATMESSAGE chatMessage)
        {
            // Messages that carry the same MD5 share one list: a second send of identical content
            // is appended to it instead of adding another entry under that key.
            if(ChatDC.Instance.SendingFiles.ContainsKey(chatMessage.FileMd5))
            {
                ChatDC.Instance.SendingFiles[chatMessage.FileMd5].Add(chatMessage);
            }
            else
            {
                List<CHATMESSAGE> list = new List<CHATMESSAGE>();
                list.Add(chatMessage);
                ChatDC.Instance.SendingFiles.Add(chatMessage.FileMd5, list);
            }
            

            // The task is created and then started separately; Start schedules it on the default
            // task scheduler, so the copy and the pipe write run off the calling thread.
            Task copyTask = new Task(() =>
            {
                FileStream fsRead = null;
                FileStream fsWrite = null;
                try
                {
                    string desFilePath;
                    // For example, MD5 ab12 with postfix .pdf gives upload folder\ab12.pdf, while
                    // a null or empty postfix gives upload folder\ab12 with no extension.
                    if (!string.IsNullOrEmpty(chatMessage.FilePostfix))
                    {
                         desFilePath = AppDataPathHelper.Instance.FileUpLoadDocument + "\\" + chatMessage.FileMd5 + chatMessage.FilePostfix;
                    }
                    else
                    {
                        desFilePath = AppDataPathHelper.Instance.FileUpLoadDocument + "\\" + chatMessage.FileMd5;
                    }
                    // Any earlier file under the same name is removed first, and the copy then
                    // recreates it from FileLocalPath.
                    if (File.Exists(desFilePath))
                    {
                        File.Delete(desFilePath);
                    }
                    fsRead = new FileStream(chatMessage.FileLocalPath, FileMode.Open, FileAccess.Read);
                    fsWrite = new FileStream(desFilePath, FileMode.Create, FileAccess.Write);
                    fsRead.CopyTo(fsWrite);
                    // Both streams are closed before the pipe request so the copied data is
                    // flushed and the file released before it is named to the other side. The
                    // second Close in the finally block has no effect on a stream that is already
                    // closed.
                    fsWrite.Close();
                    fsRead.Close();

                    if(chatMessage.IsGroup)
                    {
                        JObject jo = new JObject();
                        jo.Add("sGroupID", chatMessage.ChatUserId);
                        jo.Add("sFileName", chatMessage.FileName);
                        jo.Add("sFeilID", chatMessage.FileMd5);
                        jo.Add("sPostfix", chatMessage.FilePostfix);
                        
                        PipeHelper.Instance.SendPipeUtf8Content((int)CommandDefine.SendGroupDocFileTransfer, JsonConvert.SerializeObject(jo));
                    }
                    else
                    {

                        JObject jo = new JObject();
                        jo.Add("sUserID", chatMessage.ChatUserId);
                        jo.Add("sFileName", chatMessage.FileName);
                        jo.Add("sFeilID", chatMessage.FileMd5);
                        jo.Add("sPostfix", chatMessage.FilePostfix);

                        PipeHelper.Instance.SendPipeUtf8Content((int)CommandDefine.SendDocFileTransfer, JsonConvert.SerializeObject(jo));                      
                    }
                    // Set only after the copy and the pipe write both succeed. If anything throws,
                    // the error is logged and the message is marked failed (2, re-upload offered,
                    // also stored) and no longer waits in SendingFiles.
                    chatMessage.FileTransferResult = (int)FileTransferResult.Complete;
                }
                catch (System.Exception ex)
                {
                    Common.LogHelper.WriteErrorLog("SendFile", ex);
                    chatMessage.FileTransferResult = 2;
                    new DataBase.ChatRecord(chatMessage.ChatUserId).UpdateFileSendResult(chatMessage.Id, 2, "");
                    // The MD5 key remains even when this removal empties its list, so a later send
                    // of the same content appends to that list.
                    List<CHATMESSAGE> waiting;
                    if (ChatDC.Instance.SendingFiles.TryGetValue(chatMessage.FileMd5, out waiting))
                    {
                        waiting.Remove(chatMessage);
                    }
                }
                finally
                {              
                    if (fsRead != null)
                    {
                        fsRead.Close();
                    }
                    if (fsWrite != null)
                    {
                        fsWrite.Close();
                    }
                }
            });
            copyTask.Start();
            
        }

        /// <summary>
        /// Runs on the caller's thread with no exception handling. If the pipe write throws, the
        /// message is already registered in ReceivingFiles but its result is left unchanged.
        /// </summary>
        public static void ReceiveFile(CHATMESSAGE chatMessage)
        {
            if (ChatDC.Instance.ReceivingFiles.ContainsKey(chatMessage.FileMd5))
            {
                ChatDC.Instance.ReceivingFiles[chatMessage.FileMd5].Add(chatMessage);
            }
            else
            {
                List<CHATMESSAGE> list = new List<CHATMESSAGE>();
                list.Add(chatMessage);
                ChatDC.Instance.ReceivingFiles.Add(chatMessage.FileMd5, list);
            }

            if (chatMessage.IsGroup)
            {
                JObject jo = new JObject();
                jo.Add("sGroupID", chatMessage.ChatUserId);
                jo.Add("sFileName", chatMessage.FileName);
                // Only receive requests carry FileDownLoadPath.
                jo.Add("sDownLoadFliePath", chatMessage.FileDownLoadPath);
                jo.Add("sFeilID", chatMessage.FileMd5);
                jo.Add("sPostfix", chatMessage.FilePostfix);

                PipeHelper.Instance.SendPipeUtf8Content((int)CommandDefine.GetGroupDocFileTransfer, JsonConvert.SerializeObject(jo));
            }
            else
            {
                JObject jo = new JObject();
                jo.Add("sUserID", chatMessage.ChatUserId);
                jo.Add("sFileName", chatMessage.FileName);
                jo.Add("sDownLoadFliePath", chatMessage.FileDownLoadPath);
                jo.Add("sFeilID", chatMessage.FileMd5);
                jo.Add("sPostfix", chatMessage.FilePostfix);

                PipeHelper.Instance.SendPipeUtf8Content((int)CommandDefine.GetDocFileTransfer, JsonConvert.SerializeObject(jo));
            }

            // This is set as soon as the request is written to the pipe; the method does not wait
            // for the download to finish.
            chatMessage.FileTransferResult = (int)FileTransferResult.Complete;
           
        }
    }
}
