// Stand-in for the Steam Workshop plug-in's SteamWorkshopMain, over a local folder of published
// items (StandInSettings.WorkshopFolder): one folder an item id, holding content/, preview.jpg and
// record.xml (name, description, votes, favourites, and this user's votes, favourite and
// subscription). Subscribed items are installed into StandInSettings.WorkshopInstallFolder/<id>/.
// Results come in a later frame, as Steam's callbacks do; downloads and uploads take two seconds.
// A failure comes on OnError and, with IsError set, on the result's own event and callback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LapinerTools.Steam.Data;
using UnityEngine;

namespace LapinerTools.Steam
{
    public class WorkshopRecord
    {
        public string Name;
        public string Description;
        public uint VotesUp, VotesDown, Favorites;
        public bool VotedUp, VotedDown, Favorited, Subscribed;
    }

    public class SteamWorkshopMain : MonoBehaviour
    {
        /// <summary>
        /// Four items make a page here, where a Steam UGC query page holds up to 50.
        /// </summary>
        public const int ITEMS_PER_PAGE = 4;
        public const float TRANSFER_SECONDS = 2f;

        private static SteamWorkshopMain instance;
        private readonly List<KeyValuePair<float, Action>> pending = new List<KeyValuePair<float, Action>>();
        private readonly Dictionary<ulong, KeyValuePair<float, WorkshopItem>> downloads = new Dictionary<ulong, KeyValuePair<float, WorkshopItem>>();
        private readonly Dictionary<WorkshopItemUpdate, KeyValuePair<float, Action<WorkshopItemUpdateEventArgs>>> uploads = new Dictionary<WorkshopItemUpdate, KeyValuePair<float, Action<WorkshopItemUpdateEventArgs>>>();

        public static SteamWorkshopMain Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("SteamWorkshopMain");
                    Scene.Keep(go);
                    instance = go.AddComponent<SteamWorkshopMain>();
                }
                return instance;
            }
        }

        public static bool IsInstanceSet { get { return instance != null; } }

        public bool IsDebugLogEnabled;

        public event Action<WorkshopItemListEventArgs> OnItemListLoaded;
        public event Action<LapinerTools.Steam.Data.ErrorEventArgs> OnError;
        public event Action<WorkshopItemUpdateEventArgs> OnUploaded;
        public event Action<WorkshopItemEventArgs> OnSubscribed;
        public event Action<WorkshopItemEventArgs> OnInstalled;
        public event Action<WorkshopItemEventArgs> OnUnsubscribed;

        public void GetItemList(uint page, Action<WorkshopItemListEventArgs> callback)
        {
            List<ulong> ids = ItemIds();
            WorkshopItemList list = new WorkshopItemList();
            list.PagesItems = (uint)Math.Max(1, (ids.Count + ITEMS_PER_PAGE - 1) / ITEMS_PER_PAGE);
            foreach (ulong id in ids.Skip((int)(page - 1) * ITEMS_PER_PAGE).Take(ITEMS_PER_PAGE)) list.Items.Add(ToItem(id, ReadRecord(id)));
            WorkshopItemListEventArgs args = new WorkshopItemListEventArgs { ItemList = list };
            Later(() => { OnItemListLoaded?.Invoke(args); callback?.Invoke(args); });
        }

        public void Vote(WorkshopItem item, bool up, Action<WorkshopItemEventArgs> callback)
        {
            Change(item, callback, record =>
            {
                if (record.VotedUp) record.VotesUp--;
                if (record.VotedDown) record.VotesDown--;
                record.VotedUp = up;
                record.VotedDown = !up;
                if (up) record.VotesUp++; else record.VotesDown++;
            });
        }

        public void AddFavorite(WorkshopItem item, Action<WorkshopItemEventArgs> callback)
        {
            Change(item, callback, record =>
            {
                if (!record.Favorited) record.Favorites++;
                record.Favorited = true;
            });
        }

        public void Subscribe(WorkshopItem item, Action<WorkshopItemEventArgs> callback)
        {
            if (Change(item, callback, record => record.Subscribed = true, OnSubscribed))
            {
                downloads[item.id] = new KeyValuePair<float, WorkshopItem>(Time.time, item);
            }
        }

        public void Unsubscribe(WorkshopItem item, Action<WorkshopItemEventArgs> callback)
        {
            if (Change(item, callback, record => record.Subscribed = false, OnUnsubscribed))
            {
                downloads.Remove(item.id);
                string installed = InstallPath(item.id);
                if (Directory.Exists(installed)) Directory.Delete(installed, true);
                item.IsInstalled = false;
            }
        }

        /// <summary>Percent of the item's download, 100 once it is installed.</summary>
        public float GetDownloadProgress(WorkshopItem item)
        {
            if (downloads.TryGetValue(item.id, out KeyValuePair<float, WorkshopItem> d)) return Progress(d.Key);
            return Directory.Exists(InstallPath(item.id)) ? 100f : 0f;
        }

        public void Upload(WorkshopItemUpdate update, Action<WorkshopItemUpdateEventArgs> callback)
        {
            string error = null;
            if (!Directory.Exists(update.ContentPath)) error = "Upload: content folder '" + update.ContentPath + "' not found";
            else if (!File.Exists(update.IconPath)) error = "Upload: preview image '" + update.IconPath + "' not found";
            if (error != null)
            {
                WorkshopItemUpdateEventArgs failed = new WorkshopItemUpdateEventArgs { IsError = true, ErrorMessage = error, Item = update };
                Fail(error, () => { OnUploaded?.Invoke(failed); callback?.Invoke(failed); });
                return;
            }
            uploads[update] = new KeyValuePair<float, Action<WorkshopItemUpdateEventArgs>>(Time.time, callback);
        }

        /// <summary>Percent of the upload, 100 once it is published.</summary>
        public float GetUploadProgress(WorkshopItemUpdate update)
        {
            return uploads.TryGetValue(update, out KeyValuePair<float, Action<WorkshopItemUpdateEventArgs>> u) ? Progress(u.Key) : 100f;
        }

        void Update()
        {
            foreach (KeyValuePair<float, Action> p in pending.ToArray())
            {
                if (p.Key < Time.time)
                {
                    pending.Remove(p);
                    p.Value();
                }
            }
            foreach (KeyValuePair<ulong, KeyValuePair<float, WorkshopItem>> d in downloads.ToArray())
            {
                if (Progress(d.Value.Key) >= 100f)
                {
                    downloads.Remove(d.Key);
                    Install(d.Value.Value);
                }
            }
            foreach (KeyValuePair<WorkshopItemUpdate, KeyValuePair<float, Action<WorkshopItemUpdateEventArgs>>> u in uploads.ToArray())
            {
                if (Progress(u.Value.Key) >= 100f)
                {
                    uploads.Remove(u.Key);
                    Publish(u.Key, u.Value.Value);
                }
            }
        }

        private void Publish(WorkshopItemUpdate update, Action<WorkshopItemUpdateEventArgs> callback)
        {
            // The new id is one above the highest item folder, or 1 when there is none, and every
            // upload makes a new item. On Steam, the servers assign the published file id.
            ulong id = ItemIds().DefaultIfEmpty(0UL).Max() + 1;
            CopyFolder(update.ContentPath, Path.Combine(ItemPath(id), "content"));
            // The preview keeps its bytes but is always named preview.jpg here.
            File.Copy(update.IconPath, Path.Combine(ItemPath(id), "preview.jpg"));
            WriteRecord(id, new WorkshopRecord { Name = update.Name, Description = update.Description });
            WorkshopItemUpdateEventArgs args = new WorkshopItemUpdateEventArgs { Item = update };
            OnUploaded?.Invoke(args);
            callback?.Invoke(args);
        }

        private void Install(WorkshopItem item)
        {
            string content = Path.Combine(ItemPath(item.id), "content");
            WorkshopItemEventArgs args = new WorkshopItemEventArgs { Item = item };
            if (!Directory.Exists(content))
            {
                args.IsError = true;
                args.ErrorMessage = "Install: item " + item.id + " has no content";
                OnError?.Invoke(args);
            }
            else
            {
                CopyFolder(content, InstallPath(item.id));
                item.IsInstalled = true;
            }
            OnInstalled?.Invoke(args);
        }

        /// <summary>Changes the item's record and the listed item, and reports it in a later frame.</summary>
        private bool Change(WorkshopItem item, Action<WorkshopItemEventArgs> callback, Action<WorkshopRecord> change, Action<WorkshopItemEventArgs> done = null)
        {
            WorkshopRecord record = File.Exists(RecordPath(item.id)) ? ReadRecord(item.id) : null;
            if (record == null)
            {
                string error = "Unknown workshop item '" + item.Name + "'";
                WorkshopItemEventArgs failed = new WorkshopItemEventArgs { IsError = true, ErrorMessage = error, Item = item };
                Fail(error, () => { done?.Invoke(failed); callback?.Invoke(failed); });
                return false;
            }
            change(record);
            WriteRecord(item.id, record);
            WorkshopItem changed = ToItem(item.id, record);
            item.VotesUp = changed.VotesUp;
            item.VotesDown = changed.VotesDown;
            item.IsVotedUp = changed.IsVotedUp;
            item.IsVotedDown = changed.IsVotedDown;
            item.Favorites = changed.Favorites;
            item.IsFavorited = changed.IsFavorited;
            item.IsSubscribed = changed.IsSubscribed;
            WorkshopItemEventArgs args = new WorkshopItemEventArgs { Item = item };
            Later(() => { done?.Invoke(args); callback?.Invoke(args); });
            return true;
        }

        private void Fail(string error, Action callback)
        {
            Later(() => { OnError?.Invoke(new LapinerTools.Steam.Data.ErrorEventArgs(error)); callback(); });
        }

        private void Later(Action action) { pending.Add(new KeyValuePair<float, Action>(Time.time, action)); }

        /// <summary>
        /// Progress depends only on the time since the start, whatever the item's size. For
        /// example, a transfer started at 3.0 gives 50 at 4.0 and 100 from 5.0. Steam's progress
        /// counts the bytes transferred, so it depends on size and connection.
        /// </summary>
        private static float Progress(float start) { return Math.Min(100f, (Time.time - start) / TRANSFER_SECONDS * 100f); }

        private WorkshopItem ToItem(ulong id, WorkshopRecord record)
        {
            return new WorkshopItem
            {
                id = id,
                Name = record.Name,
                Description = record.Description,
                PreviewImageURL = "file://" + Path.GetFullPath(Path.Combine(ItemPath(id), "preview.jpg")),
                IsSubscribed = record.Subscribed,
                IsInstalled = Directory.Exists(InstallPath(id)),
                IsVotedUp = record.VotedUp,
                IsVotedDown = record.VotedDown,
                IsFavorited = record.Favorited,
                VotesUp = record.VotesUp,
                VotesDown = record.VotesDown,
                Favorites = record.Favorites
            };
        }

        private static List<ulong> ItemIds()
        {
            if (!Directory.Exists(StandInSettings.WorkshopFolder)) return new List<ulong>();
            return Directory.GetDirectories(StandInSettings.WorkshopFolder)
                .Select(d => ulong.TryParse(Path.GetFileName(d), out ulong id) ? id : 0UL)
                .Where(id => id > 0 && File.Exists(RecordPath(id))).OrderBy(id => id).ToList();
        }

        private static string ItemPath(ulong id) { return Path.Combine(StandInSettings.WorkshopFolder, id.ToString()); }
        private static string RecordPath(ulong id) { return Path.Combine(ItemPath(id), "record.xml"); }
        private static string InstallPath(ulong id) { return Path.Combine(StandInSettings.WorkshopInstallFolder, id.ToString()); }

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(WorkshopRecord));

        private static WorkshopRecord ReadRecord(ulong id)
        {
            using (FileStream s = File.OpenRead(RecordPath(id))) return (WorkshopRecord)serializer.Deserialize(s);
        }

        private static void WriteRecord(ulong id, WorkshopRecord record)
        {
            Directory.CreateDirectory(ItemPath(id));
            using (FileStream s = File.Create(RecordPath(id))) serializer.Serialize(s, record);
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(from)) CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }
}
