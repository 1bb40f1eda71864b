using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Auth;
using TaldaTix.HTTPServices.Http;
using TaldaTix.Models.FamilyHub;
using TaldaTix.Models.Pagination;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;

namespace TaldaTix.HTTP_Services.FamilyHub;

/// <summary>
/// Static wrappers around the family endpoints. Each call returns a default response model when the
/// status is not OK, and sets statusCode last so callers can always branch on it.
/// </summary>
public class FamilyHubService
{
    /// <summary>
    /// Uploads a family file along with optional preview files (tracking, geometry, information) to the API.
    /// Temp preview files are deleted once the API has responded.
    /// </summary>
    /// <param name="thumbnailPath">The path to the thumbnail file.</param>
    /// <param name="familyPath">The path to the family file.</param>
    /// <param name="trackingPath">Optional path to the tracking image file.</param>
    /// <param name="geometryPath">Optional path to the geometry file.</param>
    /// <param name="informationPath">Optional path to the information file.</param>
    /// <param name="createModel">The FamilyCreateModel object containing metadata for the family.</param>
    /// <returns>The response from the API</returns>
    public static async Task<HttpResponseModel<object>> UploadFamilyAsync(string thumbnailPath, string familyPath, FamilyCreateModel createModel, string? trackingPath = null, string? geometryPath = null, string? informationPath = null)
    {
        HttpResponseModel<object> response = new HttpResponseModel<object>();
        RestRequest request = new RestRequest(API_Paths.upload_family(), Method.Post);
        request.AddHeader(Headers.Key(), Headers.Value_For_Project());
        // The thumbnail and family files are attached without a File.Exists check, unlike the
        // optional previews below, and they are never deleted afterwards.
        request.AddFile(Headers.ThumbnailImage(), thumbnailPath);
        request.AddFile(Headers.FamilyImage(), familyPath);
        // A preview path that is null or points to a missing file is left out of the request
        // without any error, so the upload still goes ahead without that preview.
        if (trackingPath != null && File.Exists(trackingPath))
            request.AddFile(Headers.TackingImage(), trackingPath);
        if (geometryPath != null && File.Exists(geometryPath))
            request.AddFile(Headers.GeometryImage(), geometryPath);
        if (informationPath != null && File.Exists(informationPath))
            request.AddFile(Headers.InformationImage(), informationPath);
        // The metadata travels as one JSON string form field next to the file parts, not as a JSON
        // request body.
        request.AddParameter(Headers.CreateModel(), JsonSerializer.Serialize(createModel));

        RestResponse apiResponse = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

        if (apiResponse.StatusCode == HttpStatusCode.OK)
            response = JsonSerializer.Deserialize<HttpResponseModel<object>>(apiResponse.Content);
        // This is set after deserialization so the HTTP status is kept on success and on failure.
        // On a non-OK reply only statusCode is meaningful in the default model.
        response.statusCode = apiResponse.StatusCode;

        // The three preview files are removed only after the response has been read, whatever the
        // status, so a failed upload cannot be retried with the same paths.
        CleanTemp(trackingPath);
        CleanTemp(geometryPath);
        CleanTemp(informationPath);

        return response;
    }

    /// <summary>
    /// This never throws. A null path or a file that is already gone is a no-op, and delete errors
    /// are swallowed so cleanup cannot mask the API result.
    /// </summary>
    private static void CleanTemp(string? path)
    {
        if (path == null) return;
        try
        {
            if (File.Exists(path))
                File.Delete(path);
        }
        catch (Exception)
        {
            // Silently ignore cleanup failures
        }
    }

    /// <summary>
    /// Retrieves all families from the API.
    /// </summary>
    /// <param name="pageIndex">The index of the page to retrieve.</param>
    /// <returns>The response from the API</returns>
    public static async Task<HttpResponseModel<PaginationModel<FamilyModel>>> GetFamilyAsync(int pageIndex)
    {
        HttpResponseModel<PaginationModel<FamilyModel>> response =
            new HttpResponseModel<PaginationModel<FamilyModel>>();
        RestRequest request =
            new RestRequest($"{API_Paths.get_all_families()}{pageIndex}", Method.Get);

        RestResponse apiResponse = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

        if (apiResponse.StatusCode == HttpStatusCode.OK)
            response = JsonSerializer.Deserialize<HttpResponseModel<PaginationModel<FamilyModel>>>(
                apiResponse.Content);
        response.statusCode = apiResponse.StatusCode;

        return response;
    }

    /// <summary>
    /// Retrieves families from the API filtered by KeyWord.
    /// </summary>
    /// <param name="pageIndex">The index of the page to retrieve.</param>
    /// <param name="keyWord">The KeyWord to filter on.</param>
    /// <returns>The response from the API</returns>
    public static async Task<HttpResponseModel<PaginationModel<FamilyModel>>> GetFamilyByKeyWordAsync(int pageIndex,
        string keyWord)
    {
        HttpResponseModel<PaginationModel<FamilyModel>> response =
            new HttpResponseModel<PaginationModel<FamilyModel>>();
        RestRequest request =
            new RestRequest($"{API_Paths.get_all_families()}{pageIndex}?search_keyword={Uri.EscapeDataString(keyWord)}", Method.Get);
        RestResponse apiResponse = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

        if (apiResponse.StatusCode == HttpStatusCode.OK)
            response = JsonSerializer.Deserialize<HttpResponseModel<PaginationModel<FamilyModel>>>(
                apiResponse.Content);
        response.statusCode = apiResponse.StatusCode;

        return response;
    }

    /// <summary>
    /// Retrieves favorite families from the API.
    /// </summary>
    /// <param name="pageIndex">The index of the page to retrieve.</param>
    /// <returns>The response from the API</returns>
    public static async Task<HttpResponseModel<PaginationModel<FamilyModel>>> GetMyFavouriteFamiliesAsync(
        int pageIndex)
    {
        HttpResponseModel<PaginationModel<FamilyModel>> response =
            new HttpResponseModel<PaginationModel<FamilyModel>>();
        RestRequest request =
            new RestRequest(
                $"{API_Paths.get_my_favourite_families()}{pageIndex}", Method.Get);

        RestResponse apiResponse = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

        if (apiResponse.StatusCode == HttpStatusCode.OK)
            response = JsonSerializer.Deserialize<HttpResponseModel<PaginationModel<FamilyModel>>>(
                apiResponse.Content);
        response.statusCode = apiResponse.StatusCode;

        return response;
    }

    /// <summary>
    /// Retrieves favorite families from the API filtered by KeyWord.
    /// </summary>
    /// <param name="pageIndex">The index of the page to retrieve.</param>
    /// <param name="keyWord">The KeyWord to filter on.</param>
    /// <returns>The response from the API</returns>
    public static async Task<HttpResponseModel<PaginationModel<FamilyModel>>> GetMyFavouriteFamiliesByKeyWordAsync(
        int pageIndex, string keyWord)
    {
        HttpResponseModel<PaginationModel<FamilyModel>> response =
            new HttpResponseModel<PaginationModel<FamilyModel>>();
        RestRequest request =
            new RestRequest(
                $"{API_Paths.get_my_favourite_families()}{pageIndex}?search_keyword={Uri.EscapeDataString(keyWord)}", Method.Get);
        RestResponse apiResponse = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

        if (apiResponse.StatusCode == HttpStatusCode.OK)
            response = JsonSerializer.Deserialize<HttpResponseModel<PaginationModel<FamilyModel>>>(
                apiResponse.Content);
        response.statusCode = apiResponse.StatusCode;

        return response;
    }

    /// <summary>
    /// Downloads the Family File
    /// </summary>
    /// <param name="id">The id of the family file to download</param>
    /// <param name="storedFilePath">The file path to store in</param>
    /// <returns>True if the file was downloaded and stored</returns>
    public static bool DownloadFamily(string id, string storedFilePath)
    {
        // The id is concatenated between the two path parts as given, without escaping.
        RestRequest request =
            new RestRequest(API_Paths.download_family() + id + API_Paths.download_family_file(),
                Method.Get);

        // This call is synchronous, unlike the other methods, and blocks the caller until the
        // download completes.
        RestResponse apiResponse = AuthenticatedHttpClient.Execute(UrlPathVariable.mainUrl, request);

        // Any non-OK status and any write failure both give false, so the caller cannot tell them
        // apart. An existing file at storedFilePath is overwritten.
        if (apiResponse.StatusCode == HttpStatusCode.OK)
        {
            try
            {
                File.WriteAllBytes(storedFilePath, apiResponse.RawBytes);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Retrieves all families that do not have preview files (for regeneration).
    /// </summary>
    /// <returns>The response from the API</returns>
    public static async Task<HttpResponseModel<List<FamilyModel>>> GetFamiliesWithoutPreviewAsync()
    {
        // The result is a plain list rather than a page, so every matching family comes back in
        // one response.
        var response = new HttpResponseModel<List<FamilyModel>>();
        RestRequest request =
            new RestRequest(API_Paths.get_families_without_preview(), Method.Get);

        RestResponse apiResponse = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

        if (apiResponse.StatusCode == HttpStatusCode.OK)
            response = JsonSerializer.Deserialize<HttpResponseModel<List<FamilyModel>>>(apiResponse.Content);
        response.statusCode = apiResponse.StatusCode;

        return response;
    }

    /// <summary>
    /// Uploads preview files for a specific family.
    /// </summary>
    /// <param name="familyId">The family ID</param>
    /// <param name="trackingPath">Path to the tracking image (optional)</param>
    /// <param name="geometryPath">Path to the geometry file (optional)</param>
    /// <param name="informationPath">Path to the information file (optional)</param>
    /// <param name="fileHash">SHA-256 hash of the family file for change tracking (optional)</param>
    /// <returns>The response from the API</returns>
    public static async Task<HttpResponseModel<object>> UploadPreviewAsync(string familyId, string? trackingPath,
        string? geometryPath, string? informationPath, string? fileHash = null)
    {
        var response = new HttpResponseModel<object>();
        RestRequest request =
            new RestRequest(API_Paths.upload_family_files(familyId), Method.Post);
        request.AddHeader(Headers.Key(), Headers.Value_For_Project());
        if (trackingPath != null && File.Exists(trackingPath))
            request.AddFile(Headers.TackingImage(), trackingPath);
        if (geometryPath != null && File.Exists(geometryPath))
            request.AddFile(Headers.GeometryImage(), geometryPath);
        if (informationPath != null && File.Exists(informationPath))
            request.AddFile(Headers.InformationImage(), informationPath);
        // The hash field is sent only when a hash is supplied. Otherwise the request carries no
        // hash at all.
        if (fileHash != null)
            request.AddParameter(Headers.FileHash(), fileHash);

        RestResponse apiResponse = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

        if (apiResponse.StatusCode == HttpStatusCode.OK)
            response = JsonSerializer.Deserialize<HttpResponseModel<object>>(apiResponse.Content);
        response.statusCode = apiResponse.StatusCode;

        // As with the initial upload, the preview files are deleted once the reply is in, whether
        // or not it was OK.
        CleanTemp(trackingPath);
        CleanTemp(geometryPath);
        CleanTemp(informationPath);

        return response;
    }

    /// <summary>
    /// Hashes the whole file by streaming it, which gives 64 lowercase hex characters. For example,
    /// bytes AB 01 become "AB-01" and then "ab01". File.OpenRead throws if the file is missing or
    /// locked.
    /// </summary>
    public static string ComputeFileHash(string filePath)
    {
        using var sha256 = SHA256.Create();
        using var stream = File.OpenRead(filePath);
        var hashBytes = sha256.ComputeHash(stream);
        return BitConverter.ToString(hashBytes).Replace("-", "").ToLowerInvariant();
    }

    /// <summary>
    /// Checks if a file hash exists in the database. Returns the matching family if found.
    /// </summary>
    public static async Task<HttpResponseModel<FamilyModel>> CheckFileHashAsync(string hash)
    {
        var response = new HttpResponseModel<FamilyModel>();
        RestRequest request =
            new RestRequest(API_Paths.check_file_hash(Uri.EscapeDataString(hash)), Method.Get);

        RestResponse apiResponse = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

        if (apiResponse.StatusCode == HttpStatusCode.OK)
            response = JsonSerializer.Deserialize<HttpResponseModel<FamilyModel>>(apiResponse.Content);
        response.statusCode = apiResponse.StatusCode;

        return response;
    }

    /// <summary>
    /// Adds a family to the user's favorites.
    /// </summary>
    /// <param name="familyId">The database ID of the family to favorite.</param>
    /// <returns>The response from the API</returns>
    public static async Task<HttpResponseModel<object>> AddMyFavourtiesAsync(string familyId)
    {
        HttpResponseModel<object> response = new HttpResponseModel<object>();
        // Add and remove share the same path. Only the HTTP method (POST here, DELETE below) tells
        // the server which action to take.
        RestRequest request = new RestRequest(API_Paths.add_remove_my_favourite(familyId), Method.Post);
        request.AddHeader(Headers.Key(), Headers.Value_For_Project());

        RestResponse apiResponse = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

        if (apiResponse.StatusCode == HttpStatusCode.OK)
            response = JsonSerializer.Deserialize<HttpResponseModel<object>>(apiResponse.Content);
        response.statusCode = apiResponse.StatusCode;

        return response;
    }

    /// <summary>
    /// Removes a family from the user's favorites.
    /// </summary>
    /// <param name="familyId">The database ID of the family to unfavorite.</param>
    /// <returns>The response from the API</returns>
    public static async Task<HttpResponseModel<object>> RemoveMyFavourtiesAsync(string familyId)
    {
        HttpResponseModel<object> response = new HttpResponseModel<object>();
        RestRequest request = new RestRequest(API_Paths.add_remove_my_favourite(familyId), Method.Delete);
        request.AddHeader(Headers.Key(), Headers.Value_For_Project());

        RestResponse apiResponse = await AuthenticatedHttpClient.ExecuteAsync(UrlPathVariable.mainUrl, request);

        if (apiResponse.StatusCode == HttpStatusCode.OK)
            response = JsonSerializer.Deserialize<HttpResponseModel<object>>(apiResponse.Content);
        response.statusCode = apiResponse.StatusCode;

        return response;
    }
}
