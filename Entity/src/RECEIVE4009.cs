/*
 * Holds one participant's profile as bound by Json.NET: name, job, user id, department, photo
 * address and its MD5 text, a sex code and a list of authority ids. Every property is a bare
 * wrapper over a field of the same name, and each JSON key is spelled like that field. Nothing
 * links the photo address to the MD5 text, or the authority names to the id list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Entity
{
    /// <summary>
    /// Participant profile record. Every string defaults to null and nSex defaults to 0 when its key
    /// is absent.
    /// </summary>
    public class RECEIVE4009
    {
        private string sPlayerName;
        private string sJob;
        private string sUserID;
        private string sAllAuthName;
        private string sPhotoAdd;
        private string sDeptName;
        /// <summary>
        /// A JSON null here, unlike an absent key, makes Json.NET throw, because an int cannot hold
        /// null.
        /// </summary>
        private int nSex;
        private string sFileMd5;
        /// <summary>
        /// Null until the JSON has a tAuthId array. When the array is present, Json.NET builds a
        /// new list: an empty array yields an empty list, and duplicates are kept in order. The
        /// getter returns the stored list itself, so a caller's edits change this record.
        /// </summary>
        private List<string> tAuthId;

        [JsonProperty(PropertyName = "sPlayerName")] 
        public string SPlayerName
        {
            set { sPlayerName = value; }
            get { return sPlayerName; }
        }

        [JsonProperty(PropertyName = "sJob")] 
        public string SJob
        {
            set { sJob = value; }
            get { return sJob; }
        }

        [JsonProperty(PropertyName = "sUserID")] 
        public string SUserID
        {
            set { sUserID = value; }
            get { return sUserID; }
        }

        [JsonProperty(PropertyName = "sAllAuthName")] 
        public string SAllAuthName
        {
            set { sAllAuthName = value; }
            get { return sAllAuthName; }
        }

        [JsonProperty(PropertyName = "sPhotoAdd")] 
        public string SPhotoAdd
        {
            set { sPhotoAdd = value; }
            get { return sPhotoAdd; }
        }

        [JsonProperty(PropertyName = "sDeptName")] 
        public string SDeptName
        {
            set { sDeptName = value; }
            get { return sDeptName; }
        }

        [JsonProperty(PropertyName = "nSex")] 
        public int NSex
        {
            set { nSex = value; }
            get { return nSex; }
        }

        [JsonProperty(PropertyName = "sFileMd5")] 
        public string SFileMd5
        {
            set { sFileMd5 = value; }
            get { return sFileMd5; }
        }

        [JsonProperty(PropertyName = "tAuthId")] 
        public List<string> TAuthId
        {
            set { tAuthId = value; }
            get { return tAuthId; }
        }

    }
}
