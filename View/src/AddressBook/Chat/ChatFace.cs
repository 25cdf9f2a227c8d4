using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using System.Windows;
using c = CustomControl;
using System.Windows.Controls;
using System.Windows.Documents;
using Common;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using View.Pipe;
using Newtonsoft.Json.Linq;

namespace View.AddressBook.Chat
{   
    /// <summary>
    /// Supplies the built-in emoji set shown in the face picker; every item belongs to the
    /// "default" group.
    /// </summary>
    public class ChatFace
    {
        
        /// <summary>
        /// Returns a new collection on each call, so callers may add to or reorder it without
        /// touching other copies. Each resource key used here must exist in the application
        /// resources, otherwise the indexer returns null and ToString throws.
        /// </summary>
        public static ObservableCollection<FaceItem> GetDefaultFaces()
        {
            string group = "default";           
            
            // The items are gathered in a plain list first and copied into the observable
            // collection in Sort order, so the UI receives them already ordered.
            ObservableCollection<FaceItem> result = new ObservableCollection<FaceItem>();
            List<FaceItem> ff = new List<FaceItem>();

            // ShowName holds the string form of the resource, while the Key is what a message
            // carries and what ImgSource looks up.
            string path = Application.Current.Resources["smile"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path, Key = "face_微笑",Sort =1});

            string path2 = Application.Current.Resources["drool"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path2, Key = "face_色",Sort=2 });

            string path3 = Application.Current.Resources["sob"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path3, Key = "face_流泪",Sort=3 });

            string path4 = Application.Current.Resources["shy"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path4, Key = "face_害羞", Sort = 4 });

            string path5 = Application.Current.Resources["cry"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path5, Key = "face_大哭", Sort = 5 });

            string path6 = Application.Current.Resources["awkward"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path6, Key = "face_尴尬", Sort = 6 });

            string path7 = Application.Current.Resources["grin"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path7, Key = "face_呲牙", Sort = 7 });

            string path8 = Application.Current.Resources["joyful"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path8, Key = "face_可爱", Sort = 8 });

            string path9 = Application.Current.Resources["dizzy"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path9, Key = "face_头晕", Sort = 9 });

            string path10 = Application.Current.Resources["kiss"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path10, Key = "face_亲亲", Sort = 10 });

            string path11 = Application.Current.Resources["laughAndCry"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path11, Key = "face_笑哭", Sort = 11 });

            string path12 = Application.Current.Resources["smirk"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path12, Key = "face_斜眼笑", Sort = 12 });

            string path13 = Application.Current.Resources["wink"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path13, Key = "face_调皮", Sort = 13 });

            string path14 = Application.Current.Resources["facepalm"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path14, Key = "face_捂脸", Sort = 14 });

            string path15 = Application.Current.Resources["OK"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path15, Key = "face_OK", Sort = 15 });

            string path16 = Application.Current.Resources["salute"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path16, Key = "face_抱拳", Sort = 16 });

            string path17 = Application.Current.Resources["thanks"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path17, Key = "face_感谢", Sort = 17 });

            string path18 = Application.Current.Resources["strong"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path18, Key = "face_强", Sort = 18 });

            string path19 = Application.Current.Resources["cheer"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path19, Key = "face_加油", Sort = 19 });

            string path20 = Application.Current.Resources["victory"].ToString();
            ff.Add(new FaceItem() { Group = group, ShowName = path20, Key = "face_胜利", Sort = 20 });

            // The items are already added in ascending Sort order, so this ordering only matters
            // if an entry is inserted out of sequence. OrderBy is stable, so items with an equal
            // Sort keep the order in which they were added.
            foreach (FaceItem item in ff.OrderBy(u=>u.Sort))
            {
                result.Add(item);
            }
            return result;
        } 
    }

    /// <summary>
    /// One selectable emoji: Key identifies it in messages and in the resource dictionary, and Sort
    /// sets its place in the picker.
    /// </summary>
    public class FaceItem
    {
        public string Group { get; set; }

        public string ShowName
        {
            get;
            set;
        }

        public string Key { get; set; }

        private BitmapImage _source;
        /// <summary>
        /// Looked up lazily from the application resources by Key and cached after the first
        /// non-null hit. If the key is missing or the resource is not a BitmapImage, this returns
        /// null and the lookup is retried on the next read.
        /// </summary>
        public BitmapImage ImgSource
        {
            get 
            {
                if (_source == null)
                {
                    _source = Application.Current.Resources[this.Key] as BitmapImage;
                }

                return _source; 
            }
        }

        public int Sort { get; set; }
    }
}
