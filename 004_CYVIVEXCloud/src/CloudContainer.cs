/*
 * Declares the contracts of a cloud blob storage layer. Credentials carry a protocol, an account
 * and a key. A storage manager runs connect, list, transfer, existence, URI and delete operations
 * against a container named by a descriptor. A container interface offers the same operations
 * without the container argument and holds a settable manager. Blobs and containers are identified
 * only by a name string.
 */
using System;
using System.IO;

namespace CYVIVEX.Cloud
{
	public enum ProtocolType
	{
		/// <summary>
		/// Explicit values fix the underlying integers, so persisted or cast values stay stable if
		/// members are reordered.
		/// </summary>
		Http = 0,
		Https = 1
	}

	public interface ICloudCredentials
	{
		/// <summary>
		/// Returns the protocol type.
		/// </summary>
		ProtocolType Protocol { get; set; }
		string Account { get; set; }
		string Key { get; set; }
	}

	public interface ICloudStorageManager
	{
		ICloudCredentials Credentials { get; set; }

		bool Connect();
		bool Delete(ICloudContainerDescriptor container);

		ICloudBlobDescriptor[] GetFileList(ICloudContainerDescriptor container, string directoryPath = "");

		bool Download(ICloudContainerDescriptor container, string sourceFileName, string localFilePath, bool overwrite = true);
		bool Upload(ICloudContainerDescriptor container, string targetFilePath, string localFilePath);
		bool DirectoryExists(ICloudContainerDescriptor container, string dirPath);
		bool FileExists(ICloudContainerDescriptor container, string dirPath);
		Uri GetUri(ICloudContainerDescriptor container, string dirPath);
		bool DeleteFile(ICloudContainerDescriptor container, string dirPath);

		Stream DownloadToStream(ICloudContainerDescriptor container, string virtualPath);
		bool UploadFromStream(ICloudContainerDescriptor container, string virtualPath, Stream stream);
	}

	public interface ICloudContainer
	{
		ICloudStorageManager Manager { get; set; }
		/// <summary>
		/// Read-only here, unlike Manager, so each implementation decides when the container counts
		/// as connected.
		/// </summary>
		bool Connected { get; }

		bool Connect();
		bool Delete();
		ICloudBlobDescriptor[] GetFileList(string directoryPath = "");
		bool Download(string sourceFileName, string localTargetFilePath, bool overwrite = true);
		bool Upload(string serverTargetFilePath, string sourceFileName);
		bool DeleteFile(string dirPath);
		bool DirectoryExists(string dirPath);
		bool FileExists(string dirPath);
		Uri GetUri(string dirPath);

		Stream DownloadToStream(string virtualPath);
		bool UploadFromStream(string virtualPath, Stream stream);
	}

	public interface ICloudContainerDescriptor
	{
		string Name { get; set; }
	}

	public interface ICloudBlobDescriptor
	{
		string Name { get; set; }
	}
}
