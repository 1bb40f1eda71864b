/*
 * Backs the render dialog. It asks Revit for a screenshot of the active view, sends that image to
 * the render service with a prompt and a style, and keeps a paged list of past results. A
 * screenshot is requested by writing to the shared handler's Request and raising the external
 * event, and the handler's callback later fills Screenshot. Render reads that file and posts it in
 * the background, keeping EnableRender false until the post ends. After a successful post it
 * reloads the first page. Changing the style index swaps in a preset prompt.
 */
using Autodesk.Revit.DB;
using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.HTTPServices.Render;
using TaldaTix.HTTP_Services.Extensions;
using TaldaTix.Models.ModelessDialog;
using TaldaTix.Models.MVVM;
using TaldaTix.Models.Pagination;
using TaldaTix.Models.Render;
using TaldaTix.Tools.Render.Model;
using TaldaTix.Tools.Render.View;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Revit.UI;
using System.Windows;
using System.Windows.Input;
using LocalSettings = TaldaTix.SettingViews.LocalSetting.LocalSetting;

namespace TaldaTix.Tools.Render.ViewModel
{
    public class RenderViewModel : BaseViewModel
    {
        public ICommand ScreenshotCommand { get; set; }
        public ICommand RenderCommand { get; set; }
        public ICommand SelectionChangedCommand { get; set; }
        UIDocument doc;
        RenderEventHandler requestHandler;
        /// <summary>
        /// This event must have been created for requestHandler, since TakeNewScreenshot writes a
        /// request to one and raises the other.
        /// </summary>
        ExternalEvent exEvent;

        private PaginationModel<RenderResponseModel> images;
        public PaginationModel<RenderResponseModel> Images
        {
            get { return images; }
            set { images = value; OnPropertyChanged("Images"); }
        }

        private string screenshot;
        public string Screenshot
        {
            get { return screenshot; }
            set { screenshot = value; OnPropertyChanged("Screenshot"); }
        }

        /// <summary>
        /// This default matches the preset SelectPrompt uses for indexes 0, 2 and 3, so the
        /// starting index 0 begins with a matching prompt.
        /// </summary>
        private string prompt = "translate to English\nDo not manipulate, augment, or change the image based on the rendering setting other than it's input value.\nOnly redraw the lines, boundary, and shape based on the rendering setting. Do not generate non existence required space.\n";
        public string Prompt
        {
            get { return prompt; }
            set { prompt = value; OnPropertyChanged("Prompt"); }
        }

        private bool renderEnabled = true;
        /// <summary>
        /// This private wrapper only forwards to renderEnabled; change notification is added by the
        /// public EnableRender.
        /// </summary>
        private bool enableRender {
            get { return renderEnabled; }
            set { renderEnabled = value; }
        }

        public bool EnableRender
        {
            get { return enableRender; }
            set { enableRender = value; OnPropertyChanged("EnableRender"); }
        }

        /// <summary>
        /// Index into the fixed style list read by Render and SelectPrompt, which handle the values
        /// 0 to 10.
        /// </summary>
        private int typeIndex = 0;
        private int selectedTypeIndex {
            get { return typeIndex; }
            set { typeIndex = value; }
        }

        public int SelectedTypeIndex
        {
            get { return selectedTypeIndex; }
            set { selectedTypeIndex = value; OnPropertyChanged("SelectedTypeIndex"); }
        }

        public RenderViewModel(UIDocument _doc, ExternalEvent _exEvent, RenderEventHandler _handler)
        {
            doc = _doc;
            requestHandler = _handler;
            exEvent = _exEvent;
            ScreenshotCommand = new RelayCommand<frmRender>(TakeScreenshot);
            RenderCommand = new RelayCommand<frmRender>(Render);
            SelectionChangedCommand = new RelayCommand<frmRender>(Changed);
            // Assignment replaces any earlier callback, so only the most recently built view model
            // receives screenshot paths.
            requestHandler.OnScreenshotTaken = path => Screenshot = path;

        }

        public async Task LoadMore()
        {
            // Images stays null until Initial succeeds, so nothing is loaded before then.
            if (Images.IsNotNull())
            {
                // Fetching stops once the loaded count reaches the server total; for example, with
                // 20 of 45 loaded, the next page is requested.
                if (Images.items.Count < Images.total)
                {
                    var response = await RenderService.Gets(Images.pageIndex + 1);
                    if (response.CheckConnect())
                    {
                        Images.pageIndex = response.result.pageIndex;
                        // Results are appended rather than replaced, and pageIndex and total are
                        // taken from the response so the next call asks for the following page.
                        Images.items = Images.items.Concat(response.result.items).ToList();
                        Images.total = response.result.total;
                    }
                }
            }
        }

        public async Task Initial()
        {
            // Always fetches page 0 and builds a new model, which drops any pages added by
            // LoadMore; if the check fails, Images keeps its previous value.
            var response = await RenderService.Gets(0);

            if (response.CheckConnect())
            {
                Images = new PaginationModel<RenderResponseModel>();
                Images.items = new List<RenderResponseModel>();
                Images.total = 0;
                Images.pageIndex = response.result.pageIndex;
                Images.items = Images.items.Concat(response.result.items).ToList();
                Images.total = response.result.total;
            }
        }

        public void TakeNewScreenshot()
        {
            // Make must come before Raise so that Execute finds the request when Revit calls it;
            // the screenshot path arrives later through OnScreenshotTaken.
            requestHandler.Request.Make(RequestId.Screenshot);
            exEvent.Raise();
        }

        public void Render()
        {
            // Screenshot is null until the first export, and File.Exists returns false for null,
            // so this warning also covers that case.
            if (!File.Exists(Screenshot))
            {
                BsDialog.Warn("อัพเดตภาพสำหรับการวาดภาพ", "Render");
                return;
            }
            // A prompt shorter than 3 characters stops the render with a warning.
            if (prompt.Length < 3)
            {
                BsDialog.Warn("กรุณาใส่คำสั่งก่อนเริ่มการวาดภาพ", "Render");
                return;
            }
            // The button is disabled here and re-enabled on both the success and the exception
            // paths below.
            EnableRender = false;
            // The whole file is read and base64-encoded into the request body.
            var image = Convert.ToBase64String(File.ReadAllBytes(Screenshot));
            var data = new RenderPostModel();
            data.Prompt = Prompt;
            data.InputImageBase64 = image;
            // Maps the index to the style name sent to the service; an index outside 0 to 10
            // leaves Type unset.
            if (SelectedTypeIndex == 0)
            {
                data.Type = "realistic";
            }
            if (SelectedTypeIndex == 1)
            {
                data.Type = "watercolor";
            }
            if (SelectedTypeIndex == 2)
            {
                data.Type = "aerial";
            }
            if (SelectedTypeIndex == 3)
            {
                data.Type = "bird-view";
            }
            if (SelectedTypeIndex == 4)
            {
                data.Type = "air-brush";
            }
            if (SelectedTypeIndex == 5)
            {
                data.Type = "cartoon";
            }
            if (SelectedTypeIndex == 6)
            {
                data.Type = "blueprint";
            }
            if (SelectedTypeIndex == 7)
            {
                data.Type = "dslr";
            }
            if (SelectedTypeIndex == 8)
            {
                data.Type = "sunset";
            }
            if (SelectedTypeIndex == 9)
            {
                data.Type = "dark";
            }
            if (SelectedTypeIndex == 10)
            {
                data.Type = "midnight";
            }
            // The post runs off the calling thread, and Render returns as soon as Start is called.
            Task Run = new Task(async () =>
            {
                try
                {
                    var response = await RenderService.Post(data);
                    if (response.CheckConnect())
                    {
                        // Reloads page 0 so the new result appears; when the check fails, only the
                        // button is re-enabled.
                        await Initial();
                    }
                    EnableRender = true;
                }
                catch
                {
                    EnableRender = true;
                }
            });
            Run.Start();
        }

        /// <summary>
        /// Indexes 0, 2 and 3 share the default prompt; an index outside 0 to 10 leaves Prompt
        /// unchanged.
        /// </summary>
        void SelectPrompt()
        {
            if (SelectedTypeIndex == 0 || SelectedTypeIndex == 2 || SelectedTypeIndex == 3)
            {
                Prompt = "translate to English\nDo not manipulate, augment, or change the image based on the rendering setting other than it's input value.\nOnly redraw the lines, boundary, and shape based on the rendering setting. Do not generate non existence required space.\n";
            }
            if (SelectedTypeIndex == 1)
            {
                Prompt = "Convert the design into watercolor, with all space background white.";
            }
            if (SelectedTypeIndex == 4)
            {
                Prompt = "Convert the design with air brush style, creative vision.";
            }
            if (SelectedTypeIndex == 5)
            {
                Prompt = "Convert the design into cartoon style.";
            }
            if (SelectedTypeIndex == 6)
            {
                Prompt = "Convert the design into a blueprint background.";
            }
            if (SelectedTypeIndex == 7)
            {
                Prompt = "Convert the image to DSLR, 8k, sharp";
            }
            if (SelectedTypeIndex == 8)
            {
                Prompt = "Convert the image to be golden hour background, ";
            }
            if (SelectedTypeIndex == 9)
            {
                Prompt = "Convert the image to be a dark background, with void ambiance.";
            }
            if (SelectedTypeIndex == 10)
            {
                Prompt = "Convert the image to be a moon light background.";
            }
        }

        /// <summary>
        /// Command adapters that ignore their frmRender parameter and call the parameterless
        /// methods.
        /// </summary>
        private void TakeScreenshot(frmRender obj)
        {
            TakeNewScreenshot();
        }

        private void Render(frmRender obj)
        {
            Render();
        }

        private void Changed(frmRender obj)
        {
            SelectPrompt();
        }
    }
}
