/*
 * Abstracts a PDF viewer control: opening and closing a file, page navigation with current page
 * and count, zoom modes and steps, rotation, selected-text retrieval, printing and a PageChanged
 * event. PdfDefaultZoom names the fit-height and fit-width choices with Italian labels.
 */
using System;
using System.Drawing;

namespace TormeRa.Controls
{
   public interface IPdfViewer
   {
      event EventHandler PageChanged;
      void SetZoomFitViewer();
      void CloseDocument();
      void DisplayFromFile(string fileName);
      void SetZoomHeightViewer();
      string GetSelectedText();
      void SetZoomWidthViewer();
      void DisplayFirstPage();
      void Rotate(RotateFlipType rotate90FlipNone);
      void PrintSetAutoRotation(bool b);
      void PrintSetFromToPage(int i, int pageCount);
      int CurrentPage { get; }
      int PageCount { get; }
      double Zoom { get; set; }
      void PrintDialog(CommonPdfViewer commonPdfViewer);
      void DisplayPreviousPage();
      void DisplayNextPage();
      void DisplayLastPage();
      void ZoomIN();
      void ZoomOUT();
   }

   public enum PdfDefaultZoom
   {
      [System.ComponentModel.Description("Altezza")]
      FitHeight,
      [System.ComponentModel.Description("Larghezza")]
      FitWidth
   }
}
