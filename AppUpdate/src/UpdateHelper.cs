namespace AppUpdate
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Common;

    /// <summary>
    /// The update job the window runs: download the archive, check its MD5, unpack it over the
    /// program's folder. Touches no WPF type, so it runs without a window.
    /// </summary>
    public class UpdateHelper
    {
        /// <summary>
        /// Throws on a failed download, a wrong MD5 (compared ignoring case) or a failed install.
        /// Nothing in appDirectory changes before the MD5 check has passed.
        /// </summary>
        /// <param name="progress">total bytes (-1 if unknown), received bytes</param>
        /// <param name="replacing">the archive entry being written</param>
        public static async Task Update(Uri url, string md5, string file, string appDirectory, Action<long, long> progress, Action<string> replacing)
        {
            await DownLoad(url, file, progress);
            if (!string.Equals(FileHelper.GetMD5HashFromFile(file), md5, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("MD5 mismatch: " + url);
            }
            await Task.Run(() => Install(file, appDirectory, replacing));
        }

        private static async Task DownLoad(Uri url, string file, Action<long, long> progress)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (HttpClient hc = new HttpClient())
            using (HttpResponseMessage response = await hc.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
            {
                response.EnsureSuccessStatusCode();
                long total = response.Content.Headers.ContentLength ?? -1;
                long received = 0;
                byte[] buffer = new byte[81920];
                int count;
                using (Stream input = await response.Content.ReadAsStreamAsync())
                using (FileStream output = new FileStream(file, FileMode.Create))
                {
                    while ((count = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, count);
                        received += count;
                        progress(total, received);
                    }
                }
            }
        }

        private static void Install(string file, string appDirectory, Action<string> replacing)
        {
            using (ZipArchive zip = ZipFile.OpenRead(file))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string target = Path.Combine(appDirectory, entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    if (entry.Name.Length > 0)
                    {
                        replacing(entry.FullName);
                        entry.ExtractToFile(target, true);
                    }
                }
            }
        }
    }
}
