// Stand-in for the object storage (see Program.cs). The API's storage endpoints hand out upload URLs
// that point back at this server and are signed by it; a PUT to such a URL must carry the
// Content-MD5 that was declared for it, and its bytes are stored on disk under
// {data}/{bucket}/{key}. Large files go up in parts that complete-upload joins. Plain GETs read back
// what was stored.
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace CloudServer;

public class Storage
{
    private static readonly TimeSpan UrlLifetime = TimeSpan.FromHours(1);

    private readonly CloudState _state;
    private readonly string _root;
    private readonly int _partSize;
    private readonly byte[] _signingKey = RandomNumberGenerator.GetBytes(32);
    private readonly Dictionary<string, Upload> _uploads = new();

    private class Upload
    {
        public string Id = Guid.NewGuid().ToString("N");
        public string Bucket = "", Key = "", MD5Hash = "";
        public long FileSize;
        public bool IsMultiPart;
        /// <summary>Per part number: the declared MD5 and, once uploaded, the ETag.</summary>
        public readonly Dictionary<int, (string MD5Hash, string? ETag)> Parts = new();
    }

    public record InitiateUploadProperties(string Key, long FileSize, string MD5Hash);
    public record InitiateUploadBatchProperties(InitiateUploadProperties[] Files);
    public record PartProperties(int PartNumber, string? MD5Hash, string? ETag);
    public record InitiatePartUploadBatchProperties(string Key, string UploadId, PartProperties[] Parts);
    public record CompleteUploadProperties(string UploadId, string Key, string BucketName, PartProperties[] Parts);

    public Storage(CloudState state, string root, int partSize)
    {
        _state = state;
        _root = Path.GetFullPath(root);
        _partSize = partSize;
        Directory.CreateDirectory(_root);
    }

    public void Map(WebApplication app)
    {
        app.MapPost("/api/storage/initiate-upload", (HttpRequest request, InitiateUploadProperties file) =>
            Errors.Answer(() => InitiateUpload(BaseUrl(request), file)));
        app.MapPost("/api/storage/initiate-upload/batch", (HttpRequest request, InitiateUploadBatchProperties batch) =>
            Errors.Answer(() => new { Uploads = batch.Files.Select(file => InitiateUpload(BaseUrl(request), file)).ToArray() }));
        app.MapPost("/api/storage/initiate-part-upload/batch", (HttpRequest request, InitiatePartUploadBatchProperties batch) =>
            Errors.Answer(() => InitiatePartUpload(BaseUrl(request), batch)));
        app.MapPost("/api/storage/complete-upload", (CompleteUploadProperties complete) =>
            Errors.Answer(() => CompleteUpload(complete)));
        app.MapGet("/api/storage/listfiles", (HttpRequest request, string storageUri, string? relativePath) =>
            Errors.Answer(() => new { Files = ListFiles(BaseUrl(request), storageUri, relativePath ?? "") }));
        app.MapPut("/storage/{bucket}/{**key}", PutObject);
        app.MapGet("/storage/{bucket}/{**key}", (string bucket, string key) =>
            File.Exists(ObjectPath(bucket, key)) ? Results.File(ObjectPath(bucket, key), "application/octet-stream") : Results.NotFound());
    }

    public static string BaseUrl(HttpRequest request) => $"{request.Scheme}://{request.Host}";

    /// <summary>
    /// Where an object of a bucket lies on disk; keys that would leave the bucket's folder are refused.
    /// </summary>
    public string ObjectPath(string bucket, string key)
    {
        var path = Path.GetFullPath(Path.Combine(_root, bucket, key));
        if (!path.StartsWith(Path.Combine(_root, bucket) + Path.DirectorySeparatorChar) || bucket.StartsWith('.'))
            throw new ApiException(HttpStatusCode.BadRequest, "BadRequest", $"Invalid key {bucket}/{key}.");
        return path;
    }

    public static void WriteFile(string path, byte[] data)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        var temporary = path + "." + Guid.NewGuid().ToString("N") + ".part";
        File.WriteAllBytes(temporary, data);
        File.Move(temporary, path, true);
    }

    private object InitiateUpload(string baseUrl, InitiateUploadProperties file)
    {
        if (DecodeMD5(file.MD5Hash) == null || file.FileSize < 0)
            throw new ApiException(HttpStatusCode.BadRequest, "BadRequest", $"{file.Key}: MD5Hash must be the base64 of an MD5 digest and FileSize not negative.");
        // A key starts with the id of the model whose storage it belongs to.
        Model? model;
        lock (_state.Lock)
            model = _state.FindModel(file.Key.Split('/')[0]);
        if (model == null)
            throw new ApiException(HttpStatusCode.Forbidden, "Forbidden", $"{file.Key} is in no model's storage.");
        ObjectPath(model.Bucket, file.Key);

        var upload = new Upload { Bucket = model.Bucket, Key = file.Key, FileSize = file.FileSize, MD5Hash = file.MD5Hash, IsMultiPart = file.FileSize > _partSize };
        lock (_uploads)
            _uploads[upload.Id] = upload;
        return new
        {
            UploadId = upload.Id,
            upload.Key,
            BucketName = upload.Bucket,
            IsMultiPartUpload = upload.IsMultiPart,
            PreSignedUploadUri = upload.IsMultiPart ? null : PreSign(baseUrl, upload, 0),
            PartSize = upload.IsMultiPart ? _partSize : 0,
        };
    }

    private object InitiatePartUpload(string baseUrl, InitiatePartUploadBatchProperties batch)
    {
        var upload = GetUpload(batch.UploadId, batch.Key);
        var partCount = (int)((upload.FileSize + _partSize - 1) / _partSize);
        lock (upload)
        {
            foreach (var part in batch.Parts)
            {
                if (part.PartNumber < 1 || part.PartNumber > partCount || DecodeMD5(part.MD5Hash) == null)
                    throw new ApiException(HttpStatusCode.BadRequest, "BadRequest", $"Part {part.PartNumber} of {upload.Key} is out of 1..{partCount} or has no valid MD5Hash.");
                upload.Parts[part.PartNumber] = (part.MD5Hash!, null);
            }
        }
        return new { Parts = batch.Parts.Select(part => new { part.PartNumber, PreSignedUploadUri = PreSign(baseUrl, upload, part.PartNumber) }).ToArray() };
    }

    private object CompleteUpload(CompleteUploadProperties complete)
    {
        var upload = GetUpload(complete.UploadId, complete.Key);
        if (complete.BucketName != upload.Bucket)
            throw new ApiException(HttpStatusCode.BadRequest, "BadRequest", $"{complete.Key} is not in bucket {complete.BucketName}.");
        var partCount = (int)((upload.FileSize + _partSize - 1) / _partSize);
        var numbers = complete.Parts.Select(p => p.PartNumber).ToList();
        if (!numbers.SequenceEqual(Enumerable.Range(1, partCount)))
            throw new ApiException(HttpStatusCode.BadRequest, "BadRequest", $"{complete.Key} needs parts 1..{partCount} in order.");
        lock (upload)
        {
            foreach (var part in complete.Parts)
            {
                if (!upload.Parts.TryGetValue(part.PartNumber, out var stored) || stored.ETag == null || stored.ETag != part.ETag)
                    throw new ApiException(HttpStatusCode.BadRequest, "BadRequest", $"Part {part.PartNumber} of {complete.Key} was not uploaded with ETag {part.ETag}.");
            }
        }

        var partsFolder = PartsFolder(upload);
        using var joined = new MemoryStream();
        foreach (var number in numbers)
            joined.Write(File.ReadAllBytes(Path.Combine(partsFolder, number.ToString())));
        var data = joined.ToArray();
        if (data.Length != upload.FileSize || Convert.ToBase64String(MD5.HashData(data)) != upload.MD5Hash)
            throw new ApiException(HttpStatusCode.BadRequest, "BadRequest", $"The joined parts of {complete.Key} differ from the declared size or MD5Hash.");
        WriteFile(ObjectPath(upload.Bucket, upload.Key), data);
        Directory.Delete(partsFolder, true);
        lock (_uploads)
            _uploads.Remove(upload.Id);
        return new { };
    }

    private async Task<IResult> PutObject(HttpRequest request, HttpResponse response, string bucket, string key, string uploadId, int partNumber, long expires, string signature)
    {
        Upload upload;
        string md5Hash;
        try
        {
            upload = GetUpload(uploadId, key);
            lock (upload)
                md5Hash = partNumber == 0 ? upload.MD5Hash : upload.Parts.TryGetValue(partNumber, out var part) ? part.MD5Hash : "";
        }
        catch (ApiException)
        {
            return Results.StatusCode((int)HttpStatusCode.Forbidden);
        }
        var expected = Signature(upload.Bucket, upload.Key, upload.Id, partNumber, md5Hash, expires);
        if (bucket != upload.Bucket || expires < DateTimeOffset.UtcNow.ToUnixTimeSeconds() || md5Hash == ""
            || !CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(expected), Encoding.ASCII.GetBytes(signature)))
            return Results.StatusCode((int)HttpStatusCode.Forbidden);

        using var body = new MemoryStream();
        await request.Body.CopyToAsync(body);
        var data = body.ToArray();
        var digest = MD5.HashData(data);
        if (request.Headers["Content-MD5"] != md5Hash || Convert.ToBase64String(digest) != md5Hash)
            return Results.Text("BadDigest: the body's MD5 differs from the Content-MD5 declared for this URL.", statusCode: (int)HttpStatusCode.BadRequest);

        var etag = "\"" + Convert.ToHexStringLower(digest) + "\"";
        if (partNumber == 0)
        {
            if (data.Length != upload.FileSize)
                return Results.Text("The body's size differs from the FileSize declared for this URL.", statusCode: (int)HttpStatusCode.BadRequest);
            WriteFile(ObjectPath(upload.Bucket, upload.Key), data);
            lock (_uploads)
                _uploads.Remove(upload.Id);
        }
        else
        {
            WriteFile(Path.Combine(PartsFolder(upload), partNumber.ToString()), data);
            lock (upload)
                upload.Parts[partNumber] = (md5Hash, etag);
        }
        response.Headers.ETag = etag;
        return Results.Ok();
    }

    private string[] ListFiles(string baseUrl, string storageUri, string relativePath)
    {
        var prefix = baseUrl + "/storage/";
        if (!storageUri.StartsWith(prefix))
            throw new ApiException(HttpStatusCode.BadRequest, "BadRequest", $"{storageUri} is not storage of this server.");
        var location = Uri.UnescapeDataString(storageUri[prefix.Length..]).Split('/', 2);
        var folder = ObjectPath(location[0], Path.Combine(location.Length > 1 ? location[1] : "", relativePath.Trim('/'), "."));
        return Directory.Exists(folder) ? Directory.GetFiles(folder).Select(Path.GetFileName).Where(name => !name!.EndsWith(".part")).ToArray()! : Array.Empty<string>();
    }

    private Upload GetUpload(string uploadId, string key)
    {
        lock (_uploads)
        {
            if (!_uploads.TryGetValue(uploadId ?? "", out var upload) || upload.Key != key)
                throw new ApiException(HttpStatusCode.NotFound, "NotFound", $"No upload {uploadId} of {key} is open.");
            return upload;
        }
    }

    private string PartsFolder(Upload upload) => Path.Combine(_root, ".uploads", upload.Id);

    private string PreSign(string baseUrl, Upload upload, int partNumber)
    {
        var md5Hash = partNumber == 0 ? upload.MD5Hash : upload.Parts[partNumber].MD5Hash;
        var expires = DateTimeOffset.UtcNow.Add(UrlLifetime).ToUnixTimeSeconds();
        var path = string.Join('/', upload.Key.Split('/').Select(Uri.EscapeDataString));
        return $"{baseUrl}/storage/{upload.Bucket}/{path}?uploadId={upload.Id}&partNumber={partNumber}&expires={expires}&signature={Signature(upload.Bucket, upload.Key, upload.Id, partNumber, md5Hash, expires)}";
    }

    private string Signature(string bucket, string key, string uploadId, int partNumber, string md5Hash, long expires) =>
        Convert.ToHexStringLower(HMACSHA256.HashData(_signingKey, Encoding.UTF8.GetBytes($"{bucket}\n{key}\n{uploadId}\n{partNumber}\n{md5Hash}\n{expires}")));

    private static byte[]? DecodeMD5(string? base64)
    {
        try
        {
            var digest = Convert.FromBase64String(base64 ?? "");
            return digest.Length == 16 ? digest : null;
        }
        catch (FormatException)
        {
            return null;
        }
    }
}
