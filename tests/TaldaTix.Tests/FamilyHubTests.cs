/*
 * Runs the Family Hub, render, image, project, model management and CDN services against a local
 * TestServer whose answer depends on the request line, checking both what each call sends and what
 * it reads back. HubServer points the shared UrlPathVariable.mainUrl at the test's server, and
 * Dispose puts back the value captured when the test class was built. Revit-side work goes through
 * a handler: Request.Make names the job, ExternalEvent.Create(...).Raise queues it and
 * ExternalEvent.RunPending runs it against a UIApplication from Revit. The server records requests
 * in Seen in arrival order, and the tests index into that list.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.HTTP_Services.FamilyHub;
using TaldaTix.HTTP_Services.Image;
using TaldaTix.HTTP_Services.ProjectManagement;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.S3Object;
using TaldaTix.Models.AmazonS3;
using TaldaTix.Models.S3Object;
using TaldaTix.HTTPServices.Render;
using TaldaTix.Models.FamilyHub;
using TaldaTix.Models.ModelessDialog;
using TaldaTix.Models.Project;
using TaldaTix.Models.Render;
using TaldaTix.Services.Model_Management;
using TaldaTix.Tools.FamilyHub;
using TaldaTix.Tools.ModelManagement;
using TaldaTix.Tools.InternalExternalEvent;
using TaldaTix.Tools.Render.Model;
using Xunit;

namespace TaldaTix.Tests
{
    /// <summary>
    /// Family Hub, Render, project and model management against a listener on 127.0.0.1 that each test starts.
    /// </summary>
    public class FamilyHubTests : IDisposable
    {
        /// <summary>
        /// Captured per test instance, as xUnit builds a new one for each test, so Dispose restores
        /// the static URL that each test overwrites.
        /// </summary>
        private readonly string mainUrl = UrlPathVariable.mainUrl;

        public void Dispose()
        {
            UrlPathVariable.mainUrl = mainUrl;
        }

        /// <summary>A listener with the main URL pointed at it; the answer is given "METHOD /path?query".</summary>
        private static TestServer HubServer(Func<string, (int Status, string Body)> answer)
        {
            // Only the request line, such as "GET /revitplugin/check_file_hash/...", is handed to
            // the test's answer; bodies are read later from Seen.
            var server = new TestServer { Answer = r => answer(r.Line) };
            // Set after the server is built so the URL carries its address; every service call
            // until Dispose goes to this listener.
            UrlPathVariable.mainUrl = server.Url + "/";
            return server;
        }

        private static string Json(object value) => JsonSerializer.Serialize(value);

        private static UIApplication Revit(Document doc)
        {
            doc.ActiveView = new View(doc, ViewType.ThreeD) { Name = "{3D}" };
            return new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
        }

        [Fact]
        public void PaneDownloadsFamilyAndLoadsItIntoTheDocument()
        {
            var doc = new Document();
            var handler = new RequestHandler();
            // Only the download path for family 42 gets a body; any other request is answered 404.
            using var server = HubServer(r => r == "GET /revitplugin/download_family/42/download_family_file"
                ? (200, "rfa") : (404, ""));

            handler.CurrentFamily = new FamilyModel { id = "42", familyFileNameWithoutExtension = "Office Chair" };
            // The job is named, queued and then run against the UIApplication; the download uses
            // CurrentFamily's id in its path and its name for the loaded family.
            handler.Request.Make(RequestId.DownloadFamily);
            ExternalEvent.Create(handler).Raise();
            ExternalEvent.RunPending(Revit(doc));

            var family = Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(Family)).Cast<Family>());
            Assert.Equal("Office Chair", family.Name);
            Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)));
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "Office Chair.rfa")));
        }

        [Fact]
        public void BatchUploadSendsFamilyThumbnailAndPreviewFilesWithTheCreateModel()
        {
            var doc = new Document();
            // A generic-model family whose family document holds one solid with a single 4 x 2
            // planar face, so there is geometry to preview.
            var family = new Family(doc) { Name = "Desk", FamilyCategory = doc.GetCategory(BuiltInCategory.OST_GenericModel) };
            var top = new PlanarFace(new XYZ(0, 0, 2), XYZ.BasisX, XYZ.BasisY, new BoundingBoxUV(0, 0, 4, 2));
            new GenericForm(doc.EditFamily(family)).GeometryObjects.Add(new Solid(new[] { top }, 16));
            var handler = new RequestHandler();
            // Only the upload is answered; the hash check matches no branch and gets 404, yet the
            // upload still follows as the second request.
            using var server = HubServer(r => r.StartsWith("POST /revitplugin/upload_family")
                ? (200, Json(new { success = true })) : (404, ""));

            List<BatchFamilyItem> scanned = null;
            // The scan hands its list to this callback, and that list is then fed back as
            // SelectedFamilies for the upload job.
            handler.OnScanComplete = families => scanned = families;
            handler.Request.Make(RequestId.ScanDocumentFamilies);
            ExternalEvent.Create(handler).Raise();
            ExternalEvent.RunPending(Revit(doc));

            var progress = new List<string>();
            handler.SelectedFamilies = scanned;
            // Each progress report is kept as "level name: status", the form the assertion below
            // matches.
            handler.OnBatchUploadProgress = (name, status, level, inProgress) => progress.Add($"{level} {name}: {status}");
            handler.Request.Make(RequestId.BatchUploadFamilies);
            ExternalEvent.Create(handler).Raise();
            ExternalEvent.RunPending(Revit(doc));

            Assert.Equal("Desk", Assert.Single(scanned).FamilyName);
            Assert.Contains("OK Desk: Lastet opp", progress);
            Assert.StartsWith("GET /revitplugin/check_file_hash/", server.Seen[0].Line);
            var upload = server.Seen[1].Body;
            foreach (var part in new[] { "thumbnail", "family", "tracking", "geometry", "information", "createModel" })
                Assert.Matches($"name=\"?{part}\"?", upload);
            // The createModel part carries the category's id as an int and the category name
            // GenericModel found by the scan.
            Assert.Contains("{\"familyRevitVersion\":2025,\"originalCategoryId\":" + (int)BuiltInCategory.OST_GenericModel + ",\"categories\":[\"GenericModel\"]}", upload);
            Assert.Contains("\"Type\":\"hsc\"", upload);
        }

        [Fact]
        public async Task SearchPagesThroughResults()
        {
            // Any request line containing "/0?" is page 0 and gets item a in Furniture; every
            // other page gets item b in Casework, both with a total of 2.
            using var server = HubServer(r => (200, Json(new
            {
                success = true,
                result = new
                {
                    items = new[] { new { id = r.Contains("/0?") ? "a" : "b", familyFileNameWithoutExtension = "Chair", categories = new[] { r.Contains("/0?") ? "Furniture" : "Casework" } } },
                    total = 2,
                    pageIndex = r.Contains("/0?") ? 0 : 1
                }
            })));
            // The pane's view model is built without its window command (which names the window).
            var pane = (FamilyHubViewModel)RuntimeHelpers.GetUninitializedObject(typeof(FamilyHubViewModel));
            // GetUninitializedObject skips the constructor, so the collection the search fills has
            // to be created here.
            pane.Categories = new ObservableCollection<string>();

            // What the search box sets in motion, then the grid's scroll to its end.
            pane.KeyWord = "Ghế gỗ";
            pane.StopSearchingTask();
            await pane.GetFamilyAsync();
            // After page 0 the filter list is the all-categories entry plus the one category seen.
            Assert.Equal(new[] { FamilyHubViewModel.FilterAllCategory, "Furniture" }, pane.Categories);
            await pane.LoadMoreFamilyAsync();

            // The second request is page 1, and the keyword was sent lower-cased without
            // diacritics or spaces.
            Assert.Equal("GET /revitplugin/get_all_families/1?search_keyword=ghego", server.Seen[1].Line);
            Assert.Equal(new[] { "a", "b" }, pane.AllFamilies.items.Select(f => f.id));
            // Page 1's Casework is merged in after the all-categories entry and ahead of
            // Furniture, not appended at the end.
            Assert.Equal(new[] { FamilyHubViewModel.FilterAllCategory, "Casework", "Furniture" }, pane.Categories);

            // The favourites tab, then its grid's scroll to its end.
            await pane.GetMyFavouriteFamiliesAsync();
            // The favourites calls reach the same server, whose answer depends only on "/0?", so
            // they page through a then b too.
            await pane.LoadMoreMyFavouriteFamiliesAsync();
            Assert.Equal(new[] { "a", "b" }, pane.MyFamilies.items.Select(f => f.id));
        }

        [Fact]
        public async Task RenderPostsThePromptAndScreenshotAndReadsTheAnswer()
        {
            var doc = new Document("Villa.rvt");
            var handler = new RenderEventHandler();
            // The screenshot runs before the server exists, so the only request the server sees is
            // the render post.
            handler.Request.Make(RequestId.Screenshot);
            ExternalEvent.Create(handler).Raise();
            ExternalEvent.RunPending(Revit(doc));
            using var server = HubServer(r => (200, Json(new { success = true, result = new { Image = "https://cdn.example/render.png", Type = "watercolor" } })));

            var image = Convert.ToBase64String(File.ReadAllBytes(handler.ImagePath));
            var response = await RenderService.Post(new RenderPostModel { Prompt = "Convert the design into watercolor", InputImageBase64 = image, Type = "watercolor" });

            var (request, body) = Assert.Single(server.Seen.Select(r => (r.Line, r.Body)));
            Assert.Equal("POST /api/renders/model/add", request);
            // The body deserializes back into a RenderPostModel carrying the same prompt, image
            // and type.
            var sent = JsonSerializer.Deserialize<RenderPostModel>(body);
            Assert.Equal(("Convert the design into watercolor", image, "watercolor"), (sent.Prompt, sent.InputImageBase64, sent.Type));
            Assert.Equal("https://cdn.example/render.png", response.result.Image);
        }

        [Fact]
        public async Task ProjectIsCreatedWithTheModelIdAndTheUploadedImage()
        {
            // The image upload path gets a URL back; every other request, including the project
            // post, gets a model id and name.
            using var server = HubServer(r => r == "POST /api/image/upload"
                ? (200, Json(new { success = true, result = new { CloudinaryUrl = "https://cdn.example/p.png" } }))
                : (200, Json(new { success = true, result = new { ModelId = "Zx81Qa0PmR3tYc7", Name = "Villa" } })));
            var imagePath = Path.Combine(Path.GetTempPath(), "Project File.png");
            // A few bytes are written under a name with a space; the upload sends this file as its
            // "file" part.
            File.WriteAllBytes(imagePath, new byte[] { 137, 80, 78, 71 });

            var image = await ImageService.Upload(imagePath);
            // The project carries the URL read from the upload's answer, not a path on disk.
            var project = ProjectManagementService.Post(new ProjectPostModel { ModelId = "Zx81Qa0PmR3tYc7", Name = "Villa", ImageUrl = image.result.CloudinaryUrl });

            Assert.Matches("name=\"?file\"?", server.Seen[0].Body);
            Assert.Equal("POST /api/project/", server.Seen[1].Line);
            Assert.Equal("https://cdn.example/p.png", JsonSerializer.Deserialize<ProjectPostModel>(server.Seen[1].Body).ImageUrl);
            Assert.Equal("Zx81Qa0PmR3tYc7", new ProjectModel(project.result).ModelId);
        }

        [Fact]
        public async Task UploadSendsTheOpenFamilyItsThumbnailAndPreviewFilesWithTheCreateModel()
        {
            var doc = new Document();
            var family = new Family(doc) { Name = "Lamp", FamilyCategory = doc.GetCategory(BuiltInCategory.OST_GenericModel) };
            // The family is opened for editing, and the upload is prepared from its document, not
            // the project.
            var familyDoc = doc.EditFamily(family);
            var top = new PlanarFace(new XYZ(0, 0, 1), XYZ.BasisX, XYZ.BasisY, new BoundingBoxUV(0, 0, 1, 1));
            new GenericForm(familyDoc).GeometryObjects.Add(new Solid(new[] { top }, 1));
            var handler = new RequestHandler();
            // Only the exact upload path is answered, and Assert.Single below shows no other
            // request, such as a hash check, is made here.
            using var server = HubServer(r => r == "POST /revitplugin/upload_family"
                ? (200, Json(new { success = true })) : (404, ""));

            // What the pane's upload button sets in motion up to the window, then what the window's Upload button sends.
            var files = handler.PrepareFamilyUpload(Revit(familyDoc)).Value;
            var body = new FamilyCreateModel { familyRevitVersion = files.FamilyRevitVersion, originalCategoryId = files.OriginalCategoryId, categories = new List<string> { "Lighting" } };
            var response = await FamilyHubService.UploadFamilyAsync(files.ThumbnailPath, files.FamilyPath, body, files.TrackingPath, files.GeometryPath, files.InformationPath);

            Assert.True(response.success);
            Assert.Equal(Path.Combine(Path.GetTempPath(), "Lamp.rfa"), files.FamilyPath);
            var upload = Assert.Single(server.Seen).Body;
            foreach (var part in new[] { "thumbnail", "family", "tracking", "geometry", "information", "createModel" })
                Assert.Matches($"name=\"?{part}\"?", upload);
            Assert.Matches("filename=\"?Lamp.rfa", upload);
            Assert.Contains("{\"familyRevitVersion\":2025,\"originalCategoryId\":" + (int)BuiltInCategory.OST_GenericModel + ",\"categories\":[\"Lighting\"]}", upload);
        }

        [Fact]
        public void UploadIsRefusedOutsideAFamilyDocument()
        {
            // In a project document PrepareFamilyUpload gives null rather than a set of paths.
            Assert.Null(new RequestHandler().PrepareFamilyUpload(Revit(new Document())));
        }

        [Fact]
        public void RoleUpdateSendsTheChosenPermissionsOfTheSelectedUser()
        {
            // Every request is answered with success, so only what is sent is under test.
            using var server = HubServer(r => (200, Json(new { success = true })));
            var user = new ModelManagementUserUIModel(new ModelManagementUserResponseModel { userId = "u-7", userName = "linh", modelId = "Zx81Qa0PmR3tYc7" });
            user.allowCreateIssue = true;
            // Two permissions are switched on; the expected body keeps isAdmin, allowCheckedIssue
            // and allowRemoveUser false.
            user.allowAddUser = true;

            var response = ModelManagementService.updateUserRole(new ModelManagementUserUpdateRoleModel(user));

            Assert.True(response.success);
            var (request, body) = Assert.Single(server.Seen.Select(r => (r.Line, r.Body)));
            Assert.Equal("PUT /api/modelmanagement/Zx81Qa0PmR3tYc7/users/role", request);
            var sent = JsonDocument.Parse(body).RootElement;
            Assert.Equal(("u-7", "Zx81Qa0PmR3tYc7", false, true, false, true, false),
                (sent.GetProperty("userId").GetString(), sent.GetProperty("modelId").GetString(), sent.GetProperty("isAdmin").GetBoolean(),
                 sent.GetProperty("allowCreateIssue").GetBoolean(), sent.GetProperty("allowCheckedIssue").GetBoolean(),
                 sent.GetProperty("allowAddUser").GetBoolean(), sent.GetProperty("allowRemoveUser").GetBoolean()));
        }

        [Fact]
        public void CdnRecordsTheUploadedObjectAndReadsItsVersions()
        {
            // Every request gets the same answer: the object at version v2 with one earlier
            // version v1 of size 12.
            using var server = HubServer(r => (200, Json(new
            {
                success = true,
                result = new { ObjectKey = "families/lamp.rfa", VersionId = "v2", Versions = new[] { new { ObjectKey = "families/lamp.rfa", VersionId = "v1", Size = 12.0 } } }
            })));

            // The post model is built from an S3 upload response; its FolderName reaches the body.
            var response = S3ObjectService.Post(new S3ObjectPostModel(new AmazonS3ResponseModel { ObjectKey = "families/lamp.rfa", FolderName = "families", Extension = ".rfa" }));

            var (request, body) = Assert.Single(server.Seen.Select(r => (r.Line, r.Body)));
            Assert.Equal("POST /Cdn", request);
            Assert.Equal("families", JsonDocument.Parse(body).RootElement.GetProperty("FolderName").GetString());
            Assert.Equal("v2", response.result.VersionId);
            Assert.Equal(("v1", 12.0), (Assert.Single(response.result.Versions).VersionId, response.result.Versions[0].Size));
        }
    }
}
