/*
 * Parses a storage URL into a known host, its bucket, a blob path and a query string, and rebuilds
 * URLs and object keys from those parts. The constructor matches the URL's prefix against a static
 * list of accepted hosts, swaps in a CloudFront host where one is mapped, and looks up the bucket
 * by host. Both static tables are built from QEnvironment settings, with local emulator and
 * transfer-acceleration variants added for every bucket. The query is kept apart from Uri, so only
 * ToSasUri and GetFullPath put it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obtevia
{
	public class StorageUri
	{
		/// <summary>
		/// Rebuilt from Host and BlobPath on each access, so it never carries the query string.
		/// </summary>
		public Uri Uri => new(QPath.Combine(Host, BlobPath));
		public string Host { get; }
		public string BucketName { get; }
		public string BlobPath { get; }
		private string SasQuery { get; }
		public bool IsModelInbox { get; }

		public StorageUri(string storageUri)
		{
			try
			{
				// Check if given storage uri is valid
				var host = _validS3Hosts.FirstOrDefault(storageUri.StartsWith);
				// The S3 data host is replaced by its CloudFront host; both map to the same
				// bucket, so the bucket lookup below still finds it.
				host = UseCloudFrontEndpoint(host);

				if (QEnvironment.CurrentType == QEnvironment.EnvironmentType.Local)
				{
					host = host.Replace("obtevia-s3-storage", "127.0.0.1").Replace("host.docker.internal", "127.0.0.1");
				}

				Host = host;
				BucketName = _hostToBucketName[host];
				IsModelInbox = BucketName.Equals(QEnvironment.IfcStorageBucketName);
				var uri = new Uri(storageUri);

				// Local hosts are path-style, so the host's path (the bucket) leads the path. For host
				// "http://localhost:4566/models", "/models/a/b.ifc" drops 7 characters, giving "a/b.ifc".
				BlobPath = Uri.UnescapeDataString(QEnvironment.IsLocal()
										? uri.AbsolutePath.Remove(0, new Uri(host).AbsolutePath.TrimEnd('/').Length).TrimStart('/')
										: uri.AbsolutePath.TrimStart('/'));
				// Stored without its leading '?', which is added back whenever a URL with the
				// query is built.
				SasQuery = uri.Query.TrimStart('?');
			}
			catch (UriFormatException e)
			{
				// Only format errors are wrapped here; a host missing from the bucket table raises
				// KeyNotFoundException from the lookup instead.
				throw new ArgumentException("Invalid URI given: " + storageUri + "\n" + e.StackTrace);
			}
		}

		//Dictionary for all known buckets and their respective Host (Storage Account URI) to help with validated parsing
		private static readonly Dictionary<string, string> _hostToBucketName = GetHostToBucketName();
		private static readonly Dictionary<string, string> _s3ToCloudFront = GetS3ToCloudFront();
		/// <summary>
		/// Static initializers run in textual order, so _hostToBucketName is filled before
		/// GetValidS3Hosts reads its values; placing this field above it would break that.
		/// </summary>
		private static readonly List<string> _validS3Hosts = GetValidS3Hosts();

		public string GetFullPath(string relativePath)
		{
			if (string.IsNullOrEmpty(relativePath))
				return ToSasUri();

			// The relative path is joined to the query-free URL, and the query is then appended
			// after it.
			var fullPath = QPath.Combine(Uri.ToString(), relativePath);

			if (!string.IsNullOrEmpty(SasQuery))
				fullPath += "?" + SasQuery;

			return fullPath;
		}

		public string GetKey(string relativePath)
		{
			if (relativePath.StartsWith('/'))
				relativePath = relativePath.TrimStart('/');

			// With BlobPath "a" and relativePath "/b/c.ifc", the leading slash is trimmed and the
			// key becomes "a/" followed by the formatted "b/c.ifc".
			return string.IsNullOrEmpty(BlobPath) ? QPath.FormatSlashes(relativePath) : $"{BlobPath}/{QPath.FormatSlashes(relativePath)}";
		}

		public override string ToString()
		{
			return Uri.ToString();
		}

		public string ToSasUri()
		{
			return string.IsNullOrEmpty(SasQuery) ? ToString() : ToString() + "?" + SasQuery;
		}

		public override bool Equals(object other)
		{
			// Compares query-free URLs, so two instances that differ only in their query are
			// equal.
			return other is StorageUri uri && uri.ToString().Equals(ToString());
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(Uri, Host, BucketName, BlobPath);
		}

		// Returns the cloud front URL if the URL has one or the given URL if not
		private static string UseCloudFrontEndpoint(string s3Host)
		{
			return _s3ToCloudFront.TryGetValue(s3Host, out var cloudFront) ? cloudFront : s3Host;
		}

		static Dictionary<string, string> GetHostToBucketName()
		{
			var dict = new Dictionary<string, string>();
			dict.TryAdd(QEnvironment.ModelStorageUrlS3, QEnvironment.ModelStorageBucketName);
			dict.TryAdd(QEnvironment.BackupStorageUrlS3, QEnvironment.BackupStorageBucketName);
			dict.TryAdd(QEnvironment.IfcStorageUrlS3, QEnvironment.IfcStorageBucketName);
			dict.TryAdd(QEnvironment.ModificationsStorageUrlS3, QEnvironment.ModificationsBucketName);
			dict.TryAdd(QEnvironment.DataStorageUrlCloudFront, QEnvironment.DataStorageBucketName);
			dict.TryAdd(QEnvironment.DataStorageUrlS3, QEnvironment.DataStorageBucketName);

			// ToList takes a copy of the bucket names first, because the loop adds to the same
			// dictionary it reads from.
			foreach (var val in dict.Values.Distinct().ToList())
			{
				dict.TryAdd("http://localhost:4566/" + val, val);
				dict.TryAdd("http://127.0.0.1:4566/" + val, val);
				dict.TryAdd("http://obtevia-s3-storage:4566/" + val, val);
				dict.TryAdd("http://host.docker.internal:4566/" + val, val);
				dict.TryAdd($"https://{val}.s3-accelerate.amazonaws.com", val);
			}

			return dict;
		}

		static Dictionary<string, string> GetS3ToCloudFront()
		{
			var dict = new Dictionary<string, string>();
			dict.TryAdd(QEnvironment.DataStorageUrlS3, QEnvironment.DataStorageUrlCloudFront);

			return dict;
		}

		static List<string> GetValidS3Hosts()
		{
			var list = new List<string>
			{
				QEnvironment.ModelStorageUrlS3,
				QEnvironment.BackupStorageUrlS3,
				QEnvironment.IfcStorageUrlS3,
				QEnvironment.ModificationsStorageUrlS3,
				QEnvironment.DataStorageUrlCloudFront,
				QEnvironment.DataStorageUrlS3
			};

			foreach (var val in _hostToBucketName.Values.Distinct())
			{
				list.Add("http://localhost:4566/" + val);
				list.Add("http://127.0.0.1:4566/" + val);
				list.Add("http://obtevia-s3-storage:4566/" + val);
				list.Add("http://host.docker.internal:4566/" + val);
				list.Add($"https://{val}.s3-accelerate.amazonaws.com");
			}

			return list;
		}

		/// <summary>Fetches the uri to the potential model name, is the same as uri if no model is present</summary>
		/// <returns>The uri to the potential model name or this uri if there's no model</returns>
		public StorageUri GetModelUri()
		{
			// For BlobPath "m1/sub/x.ifc" the result points to Host plus "m1". Because it is built
			// by re-parsing, the new instance has no query.
			var slashPos = BlobPath.IndexOf('/');

			return slashPos > -1
				? new StorageUri(QPath.Combine(Host, BlobPath.Substring(0, slashPos)))
				: new StorageUri(QPath.Combine(Host, BlobPath));
		}

		/// <summary>
		/// Converts to the query-free URL, not the SAS form.
		/// </summary>
		public static implicit operator string(StorageUri d) => d.ToString();
	}
}
