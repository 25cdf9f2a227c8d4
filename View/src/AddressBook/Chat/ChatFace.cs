/*
 * Supplies the built-in face set for chat: GetDefaultFaces builds twenty FaceItem entries whose
 * display text comes from application resources. Each FaceItem later loads its own picture, also
 * from application resources, by its Key on the first read of ImgSource. Every call returns fresh
 * items, so the image cache belongs to each item and is not shared between calls.
 */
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
    public class ChatFace
    {
        
        /// <summary>
        /// Builds a new collection on each call. Every ShowName lookup needs its resource key to
        /// exist in Application.Current.Resources; a missing key gives null from the indexer and
        /// the ToString call throws, so no partial list is returned.
        /// </summary>
        public static ObservableCollection<FaceItem> GetDefaultFaces()
        {
            string group = "default";           
            
            ObservableCollection<FaceItem> result = new ObservableCollection<FaceItem>();
            // The items are gathered in a plain list first so they can be ordered by Sort before
            // being copied into the returned collection.
            List<FaceItem> faces = new List<FaceItem>();

            // Key is also the resource key that FaceItem.ImgSource uses to find the picture, so
            // each Key here needs a matching BitmapImage resource.
            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["smile"].ToString(), Key = "face_微笑",Sort =1});

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["drool"].ToString(), Key = "face_色",Sort=2 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["sob"].ToString(), Key = "face_流泪",Sort=3 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["shy"].ToString(), Key = "face_害羞", Sort = 4 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["cry"].ToString(), Key = "face_大哭", Sort = 5 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["awkward"].ToString(), Key = "face_尴尬", Sort = 6 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["grin"].ToString(), Key = "face_呲牙", Sort = 7 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["joyful"].ToString(), Key = "face_可爱", Sort = 8 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["dizzy"].ToString(), Key = "face_头晕", Sort = 9 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["kiss"].ToString(), Key = "face_亲亲", Sort = 10 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["laughAndCry"].ToString(), Key = "face_笑哭", Sort = 11 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["smirk"].ToString(), Key = "face_斜眼笑", Sort = 12 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["wink"].ToString(), Key = "face_调皮", Sort = 13 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["facepalm"].ToString(), Key = "face_捂脸", Sort = 14 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["OK"].ToString(), Key = "face_OK", Sort = 15 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["salute"].ToString(), Key = "face_抱拳", Sort = 16 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["thanks"].ToString(), Key = "face_感谢", Sort = 17 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["strong"].ToString(), Key = "face_强", Sort = 18 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["cheer"].ToString(), Key = "face_加油", Sort = 19 });

            faces.Add(new FaceItem() { Group = group, ShowName = Application.Current.Resources["victory"].ToString(), Key = "face_胜利", Sort = 20 });

            // Sort runs from 1 to 20 in the order the items were added, so the output keeps that
            // order. OrderBy is stable, so a face added at the end with Sort = 5 would appear
            // right after the existing Sort 5 entry.
            foreach (FaceItem item in faces.OrderBy(u=>u.Sort))
            {
                result.Add(item);
            }
            return result;
        } 
    }

    public class FaceItem
    {
        public string Group { get; set; }

        public string ShowName
        {
            get;
            set;
        }

        public string Key { get; set; }

        /// <summary>
        /// Holds the cached picture for ImgSource; it stays null until a lookup finds a
        /// BitmapImage.
        /// </summary>
        private BitmapImage _source;
        public BitmapImage ImgSource
        {
            get 
            {
                // The lookup by Key happens only when the image is first read. If the resource is
                // missing or is not a BitmapImage, the as-cast yields null, nothing is cached, and
                // the lookup repeats on every read. Once an image is cached, a later change to Key
                // does not refresh it.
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
