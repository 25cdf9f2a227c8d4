/*
 * Starts image transfers for chat messages, registering each one in ChatDC's SendingFiles or
 * ReceivingFiles under its file MD5. A send copies the local file into the upload image folder on
 * a background task and then writes a pipe command naming it. A receive writes a pipe command
 * carrying the download path straight away. Apart from the destination folder, the commands and
 * JSON fields match those in FileTransferHelper.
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
    public class ImageTransferHelper
    {
        /// <summary>
        /// Returns as soon as the background task starts; the message's result is changed only by
        /// that task.
        /// </summary>
        public static void SendFile(CHATMESSAGE chatMessage)
        {
            // Repeated sends of identical content share one list under the same MD5 rather than
            // adding a second entry for that key.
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
            

            // Start runs the copy and the pipe write on the default task scheduler, away from the
            // calling thread.
            Task copyTask = new Task(() =>
            {
                FileStream fsRead = null;
                FileStream fsWrite = null;
                try
                {
                    string desFilePath;
                    // For example, MD5 ab12 with postfix .png gives image folder\ab12.png, while
                    // an empty or null postfix leaves the name as ab12.
                    if (!string.IsNullOrEmpty(chatMessage.FilePostfix))
                    {
                         desFilePath = AppDataPathHelper.Instance.FileUpLoadImage + "\\" + chatMessage.FileMd5 + chatMessage.FilePostfix;
                    }
                    else
                    {
                        desFilePath = AppDataPathHelper.Instance.FileUpLoadImage + "\\" + chatMessage.FileMd5;
                    }
                    // An older file with the same name is deleted, and FileMode.Create then writes
                    // a fresh copy.
                    if (File.Exists(desFilePath))
                    {
                        File.Delete(desFilePath);
                    }
                    fsRead = new FileStream(chatMessage.FileLocalPath, FileMode.Open, FileAccess.Read);
                    fsWrite = new FileStream(desFilePath, FileMode.Create, FileAccess.Write);
                    fsRead.CopyTo(fsWrite);
                    // The streams are closed before the pipe command goes out so the copy is
                    // complete on disk and no longer held open. Closing them again in finally does
                    // nothing.
                    fsWrite.Close();
                    fsRead.Close();

                    if(chatMessage.IsGroup)
                    {
                        JObject jo = new JObject();
                        // ChatUserId fills sGroupID for a group chat and sUserID otherwise.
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
                    // Reached only after both the copy and the pipe write succeed. On failure the
                    // error is logged and the message is marked failed (2, re-upload offered, also
                    // stored) and no longer waits in SendingFiles.
                    chatMessage.FileTransferResult = (int)FileTransferResult.Complete;
                }
                catch (System.Exception ex)
                {
                    Common.LogHelper.WriteErrorLog("SendFile", ex);
                    chatMessage.FileTransferResult = 2;
                    new DataBase.ChatRecord(chatMessage.ChatUserId).UpdateFileSendResult(chatMessage.Id, 2, "");
                    // The MD5 entry itself is kept even if this leaves its list empty.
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
        /// Works synchronously with no catch: a throwing pipe write leaves the message registered
        /// in ReceivingFiles with its result unchanged.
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
                // FileDownLoadPath is sent only with receive requests.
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

            // This is marked as soon as the request is written, without waiting for the image to
            // arrive.
            chatMessage.FileTransferResult = (int)FileTransferResult.Complete;
           
        }
    }
}
