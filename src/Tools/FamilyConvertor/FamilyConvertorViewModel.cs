/*
 * Backs a WPF window that turns a glTF or COLLADA model file into a Revit family. Setting the
 * input path proposes a matching .rfa output path and parses the file at once. The parsed mesh is
 * kept, and a frozen HelixToolkit preview is built from it. Convert later passes that same parsed
 * mesh, the template path and the output path to RevitFamilyBuilder, so it can only succeed after
 * a successful parse. A template is searched for once, at construction, in the given folder, and
 * status text and flags reach the view through property change notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using TaldaTix.Tools.FamilyConvertor.Convertor;
using TaldaTix.Tools.FamilyConvertor.Parsers;
using HelixToolkit.Wpf;
using Microsoft.Win32;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace TaldaTix.Tools.FamilyConvertor
{
    public class FamilyConvertorViewModel : INotifyPropertyChanged
    {
        private string statusMessage = "Select an input file to begin.";
        private string inputFilePath;
        private string outputFilePath;
        private string familyTemplatePath;
        private bool isConverting;
        private bool hasPreview;
        private Model3DGroup previewModel;
        /// <summary>
        /// Shared between LoadPreview and Convert: null means no usable parse, and Convert refuses
        /// to run in that state.
        /// </summary>
        private ParsedMeshData parsedMesh;

        /// <summary>
        /// May be null or empty; both template auto-detection and the template dialog's starting
        /// folder then skip it.
        /// </summary>
        private readonly string familyTemplateFolder;

        // ── Commands ────────────────────────────────────────────────────────
        private readonly ICommand browseInputCommand;
        private readonly ICommand browseOutputCommand;
        private readonly ICommand browseTemplateCommand;

        /// <summary>
        /// AutoDetectTemplate runs before the commands exist and before any view has subscribed, so
        /// its FamilyTemplatePath change notification reaches no one; the view reads the value when
        /// it binds.
        /// </summary>
        public FamilyConvertorViewModel(string familyTemplateFolderPath)
        {
            familyTemplateFolder = familyTemplateFolderPath;
            AutoDetectTemplate();

            browseInputCommand = new RelayCommand(_ => BrowseInput());
            browseOutputCommand = new RelayCommand(_ => BrowseOutput());
            browseTemplateCommand = new RelayCommand(_ => BrowseTemplate());
        }

        // ── Properties ──────────────────────────────────────────────────────
        public string InputFilePath
        {
            get { return inputFilePath; }
            set
            {
                // Re-selecting the same path does nothing, so the file is not parsed again.
                if (inputFilePath != value)
                {
                    inputFilePath = value;
                    OnPropertyChanged();
                    // DetectedFormat is computed from the input path, so the view has to be told
                    // to re-read it here.
                    OnPropertyChanged(nameof(DetectedFormat));

                    // auto-suggest output path
                    if (!string.IsNullOrEmpty(value))
                    {
                        var directory = Path.GetDirectoryName(value);
                        var fileName = Path.GetFileNameWithoutExtension(value);
                        // Overwrites any earlier output choice with the input's folder and name,
                        // e.g. C:\m\chair.glb gives C:\m\chair.rfa.
                        OutputFilePath = Path.Combine(directory,  fileName + ".rfa");

                        LoadPreview();
                    }
                }
            }
        }

        public string OutputFilePath
        {
            get { return outputFilePath; }
            set
            {
                outputFilePath = value;
                OnPropertyChanged();
            }
        }

        public string FamilyTemplatePath
        {
            get { return familyTemplatePath; }
            set
            {
                familyTemplatePath = value;
                OnPropertyChanged();
            }
        }

        public string StatusMessage
        {
            get { return statusMessage; }
            set
            {
                statusMessage = value;
                OnPropertyChanged();
            }
        }

        public bool IsConverting
        {
            get { return isConverting; }
            set
            {
                isConverting = value;
                OnPropertyChanged();
            }
        }

        public bool HasPreview
        {
            get { return hasPreview; }
            set
            {
                hasPreview = value;
                OnPropertyChanged();
            }
        }

        public Model3DGroup PreviewModel
        {
            get { return previewModel; }
            set
            {
                previewModel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The extension check ignores case, so "MODEL.GLB" reports binary glTF; an unset input
        /// path shows a dash.
        /// </summary>
        public string DetectedFormat
        {
            get
            {
                if (string.IsNullOrEmpty(InputFilePath)) return "—";
                switch (Path.GetExtension(InputFilePath).ToLowerInvariant())
                {
                    case ".gltf":
                        return "glTF 2.0 (JSON)";
                    case ".glb":
                        return "glTF 2.0 (Binary)";
                    case ".dae":
                        return "COLLADA 1.4.1";
                    default:
                        return "Unknown";
                }
            }
        }

        // ── Commands ────────────────────────────────────────────────────────
        public ICommand BrowseInputCommand { get { return browseInputCommand; } }
        public ICommand BrowseOutputCommand { get { return browseOutputCommand; } }
        public ICommand BrowseTemplateCommand { get { return browseTemplateCommand; } }

        /// <summary>
        /// Setting InputFilePath from the dialog triggers the output suggestion and the parse
        /// through the property setter.
        /// </summary>
        private void BrowseInput()
        {
            var dialog = new OpenFileDialog
            {
                Title = "Select Input File",
                Filter =
                    "3D Model Files (*.gltf;*.glb;*.dae)|*.gltf;*.glb;*.dae|" +
                    "glTF Files (*.gltf;*.glb)|*.gltf;*.glb|" +
                    "COLLADA Files (*.dae)|*.dae|" +
                    "All Files (*.*)|*.*",
                CheckFileExists = true
            };

            if (dialog.ShowDialog() == true)
                InputFilePath = dialog.FileName;
        }

        private void BrowseOutput()
        {
            var dialog = new SaveFileDialog
            {
                Title = "Save Revit Family",
                Filter = "Revit Family Files (*.rfa)|*.rfa|All Files (*.*)|*.*",
                DefaultExt = ".rfa"
            };

            // Opens the save dialog on the current output path, usually the one suggested from the
            // input file.
            if (!string.IsNullOrEmpty(OutputFilePath))
            {
                dialog.InitialDirectory = Path.GetDirectoryName(OutputFilePath);
                dialog.FileName = Path.GetFileName(OutputFilePath);
            }

            if (dialog.ShowDialog() == true)
                OutputFilePath = dialog.FileName;
        }

        private void BrowseTemplate()
        {
            var dialog = new OpenFileDialog
            {
                Title = "Select Family Template (.rft)",
                Filter = "Family Template Files (*.rft)|*.rft|All Files (*.*)|*.*",
                CheckFileExists = true
            };

            if (!string.IsNullOrEmpty(familyTemplateFolder))
                dialog.InitialDirectory = familyTemplateFolder;

            if (dialog.ShowDialog() == true)
                FamilyTemplatePath = dialog.FileName;
        }

        /// <summary>
        /// Clearing parsedMesh first means that an unsupported format or a file with no geometry
        /// leaves Convert with nothing to convert.
        /// </summary>
        public void LoadPreview()
        {
            try
            {
                StatusMessage = "Parsing…";
                HasPreview = false;
                parsedMesh = null;

                var extension = Path.GetExtension(InputFilePath).ToLowerInvariant();
                switch (extension)
                {
                    case ".gltf":
                    case ".glb":
                        parsedMesh = GltfParser.Parse(InputFilePath);
                        break;
                    case ".dae":
                        parsedMesh = ColladaParser.Parse(InputFilePath);
                        break;
                    default:
                        StatusMessage = "Unsupported format.";
                        return;
                }

                if (parsedMesh.MeshGroups.Count == 0)
                {
                    StatusMessage = "No geometry in file.";
                    return;
                }

                // Each mesh group becomes one coloured GeometryModel3D inside a single group that
                // the viewport binds to.
                var group = new Model3DGroup();
                foreach (var meshGroup in parsedMesh.MeshGroups)
                {
                    // All three builder options are off, so only the triangle positions added
                    // below go into the mesh.
                    var builder = new MeshBuilder(false, false, false);
                    // Integer division drops a trailing partial triangle, e.g. 7 indices give 2
                    // triangles and the seventh index is ignored.
                    var triangleCount = meshGroup.Indices.Count / 3;
                    for (var triangle = 0; triangle < triangleCount; triangle++)
                    {
                        var index0 = meshGroup.Indices[triangle * 3];
                        var index1 = meshGroup.Indices[triangle * 3 + 1];
                        var index2 = meshGroup.Indices[triangle * 3 + 2];

                        var point0 = GetVertex(meshGroup.Vertices, index0);
                        var point1 = GetVertex(meshGroup.Vertices, index1);
                        var point2 = GetVertex(meshGroup.Vertices, index2);

                        builder.AddTriangle(point0, point1, point2);
                    }

                    var mesh = builder.ToMesh();

                    var material = meshGroup.Material;
                    var brush = new SolidColorBrush(
                        Color.FromArgb(material.A, material.R, material.G, material.B));
                    // The brush, material, models and group are frozen so WPF can skip change
                    // tracking on them.
                    brush.Freeze();
                    var diffuse = new DiffuseMaterial(brush);
                    diffuse.Freeze();

                    var model = new GeometryModel3D(mesh, diffuse);
                    // Using the same material on the back faces keeps triangles visible from
                    // either side, whatever their winding order.
                    model.BackMaterial = diffuse;
                    model.Freeze();
                    group.Children.Add(model);
                }
                group.Freeze();
                PreviewModel = group;
                HasPreview = true;

                // Vertices are stored as flat x, y, z floats, so a list of 30 floats counts as 10
                // vertices.
                var vertexCount = parsedMesh.MeshGroups.Sum(g => g.Vertices.Count / 3);
                var triangleTotal = parsedMesh.MeshGroups.Sum(g => g.Indices.Count / 3);
                StatusMessage =
                    $"Ready — {parsedMesh.MeshGroups.Count} mesh(es), {vertexCount:N0} vertices, {triangleTotal:N0} triangles";
            }
            catch (Exception ex)
            {
                StatusMessage = "Parse error: " + ex.Message;
                HasPreview = false;
            }
        }

        /// <summary>
        /// The index counts whole vertices, not floats, e.g. index 5 reads floats 15, 16 and 17.
        /// </summary>
        private static Point3D GetVertex(List<float> vertices, int index)
        {
            var offset = index * 3;
            return new Point3D(vertices[offset], vertices[offset + 1], vertices[offset + 2]);
        }

        /// <summary>
        /// Execute the full conversion pipeline.
        /// </summary>
        public ConvertResult Convert(Autodesk.Revit.DB.Document hostDoc)
        {
            // The checks run in this order and return a failed ConvertResult instead of throwing,
            // so the caller only has to show the message.
            if (parsedMesh == null)
                return new ConvertResult(false, "No input file loaded.");

            if (string.IsNullOrWhiteSpace(FamilyTemplatePath) || !File.Exists(FamilyTemplatePath))
                return new ConvertResult(false, "Family template (.rft) not found.");

            if (string.IsNullOrWhiteSpace(OutputFilePath))
                return new ConvertResult(false, "Output file path is empty.");

            try
            {
                IsConverting = true;
                StatusMessage = "Converting…";

                var savedPath = RevitFamilyBuilder.BuildFamily(
                    hostDoc, parsedMesh, FamilyTemplatePath, OutputFilePath);

                // The status line shows the full saved path, while the returned message shows only
                // the file name.
                StatusMessage = "Done! Family saved to: " + savedPath;
                IsConverting = false;
                return new ConvertResult(true,
                    "Conversion complete!\n\nSaved to:\n" + Path.GetFileName(savedPath));
            }
            catch (Exception ex)
            {
                StatusMessage = "Error: " + ex.Message;
                IsConverting = false;
                return new ConvertResult(false, "Error: " + ex.Message);
            }
        }

        // ── Template auto-detect ────────────────────────────────────────────
        private void AutoDetectTemplate()
        {
            // Without a folder, the template path stays unset until the user picks one.
            if (string.IsNullOrEmpty(familyTemplateFolder))
                return;

            // These fixed names are checked first, in this order, and the first existing file
            // wins.
            var candidates = new[] {
                Path.Combine(familyTemplateFolder, "Generic", "Generic Model.rft"),
                Path.Combine(familyTemplateFolder, "Generic Model.rft"),
                Path.Combine(familyTemplateFolder, "generic model.rft"),
                Path.Combine(familyTemplateFolder, "Generic", "generic model.rft")
            };

            foreach (var candidate in candidates)
            {
                if (File.Exists(candidate))
                {
                    FamilyTemplatePath = candidate;
                    return;
                }
            }

            try
            {
                // The fallback searches every subfolder and picks the first path containing
                // "generic" in any case, anywhere in the path including folder names, or otherwise
                // the first template found in the order the file system returns them.
                var templates = Directory.GetFiles(familyTemplateFolder, "*.rft", SearchOption.AllDirectories);
                if (templates.Length > 0)
                {
                    var generic = templates.FirstOrDefault(p =>
                        p.IndexOf("generic", StringComparison.OrdinalIgnoreCase) >= 0);
                    FamilyTemplatePath = generic ?? templates[0];
                }
            }
            catch { }
        }
        // ── INotifyPropertyChanged ──────────────────────────────────────────
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters can call this without
        /// arguments.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    // ========================================================================
    //  Small helpers
    // ========================================================================

    public class ConvertResult
    {
        private readonly bool success;
        private readonly string message;
        public bool Success
        { get { return success; } }
        public string Message
        { get { return message; } }
        /// <summary>
        /// Holds an immutable outcome: a flag plus a message meant to be shown to the user.
        /// </summary>
        public ConvertResult(bool success, string message)
        {
            this.success = success;
            this.message = message;
        }
    }

    /// <summary>
    /// Wraps delegates as an ICommand; when no canExecute is given, the command is always enabled.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Forwarding to CommandManager.RequerySuggested lets WPF re-check CanExecute on its
            // own input and focus events.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) => canExecute?.Invoke(parameter) ?? true;
        public void Execute(object parameter) => execute(parameter);
    }
}
