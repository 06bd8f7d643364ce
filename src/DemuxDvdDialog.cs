/*
 * Implements the DVD demux dialog: the user opens a folder holding VIDEO_TS.IFO, picks which
 * program chains, video, audio and subtitle streams to keep in a checkbox tree, picks an output
 * folder, and starts the demux. Opening a source builds an IfoReader, then UpdateSourceTree
 * mirrors its title sets and program chains into the tree. Each chain and stream node carries an
 * int[] Tag of kind, title set index and chain index, plus a stream index for audio and subtitles;
 * the check handlers use it to write check flags back into the reader's model.
 * _selectedTitleSetIndex and _selectedProgramChainIndex are shared by UpdateMenus,
 * UpdateSourceDetails, the chapter editor and selection restore, with -1 meaning no selection.
 * Demuxing checks free space, optionally writes chapter files, then hands the reader to
 * DemuxDvdProgressDialog.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DVDSwarm.Dvd;
using DVDSwarm.Properties;

#endregion

namespace DVDSwarm
{
   /// <summary>
   /// Demuxes a DVD.
   /// </summary>
   public class DemuxDvdDialog : Form
   {
      #region Constructors...

      /// <summary>
      /// Constructs a DemuxDvdDialog object.
      /// </summary>
      /// <param name="config">
      /// The application's ConfigurationInfo object.
      /// </param>
      /// <exception cref="ArgumentNullException">
      /// "config" is null.
      /// </exception>
      public DemuxDvdDialog(ConfigurationInfo config)
      {
         // Checked before InitializeComponent so a null config fails before any controls are
         // created.
         if (config == null)
            throw new ArgumentNullException("config");

         // Creates the controls and both image lists, so it must run before the images are added
         // below.
         InitializeComponent();

         // set window icon
         this.Icon = Resources.App;

         // Kept for the user preferences read when a DVD is opened, when the tree is built and
         // when demuxing.
         _config = config;

         // The add order fixes the indexes used by the mouse handlers: each normal image is
         // followed by its pressed image, so 0/1 are DVD browse, 2/3 output folder browse and 4/5
         // DVD close.
         imageList1.Images.Add(Resources.DvdInsert);
         imageList1.Images.Add(Resources.DvdInsertDown);
         imageList1.Images.Add(Resources.Folder);
         imageList1.Images.Add(Resources.FolderDown);
         imageList1.Images.Add(Resources.DvdEject);
         imageList1.Images.Add(Resources.DvdEjectDown);
         imageList1.TransparentColor = Color.Fuchsia;

         // Indexes 0 to 3 match the ImageIndex values given to title, video, audio and subtitle
         // nodes in UpdateSourceTree; 4 and 5 are the chapters icon and its pressed image.
         imageList2.Images.Add(Resources.Title);
         imageList2.Images.Add(Resources.Video);
         imageList2.Images.Add(Resources.Audio);
         imageList2.Images.Add(Resources.Subtitle);
         imageList2.Images.Add(Resources.Chapters);
         imageList2.Images.Add(Resources.ChaptersDown);
         imageList2.TransparentColor = Color.Fuchsia;

         // Start each picture-box button on its released image; the MouseDown and MouseUp handlers
         // swap between the pairs.
         buttonBrowseDvdSourcePath.Image = imageList1.Images[0];
         buttonBrowseDvdOutputPath.Image = imageList1.Images[2];
         buttonCloseDvdSourcePath.Image = imageList1.Images[4];
         pictureBoxChapters.Image = imageList2.Images[4];

         // With no source and no selection yet, this leaves Demux disabled and the chapters icon
         // hidden.
         UpdateMenus();
      }

      #endregion


      #region Properties...

      /// <summary>
      /// Gets the currently opened DVD.
      /// </summary>
      public IfoReader DvdInfo
      {
         // Null until a DVD is opened, and null again after it is closed.
         get { return _dvd; }
      }


      /// <summary>
      /// Gets/sets the destination folder for the demuxed DVD content. The value
      /// is only accepted if the folder exists.
      /// </summary>
      public string DvdDemuxerOutputPath
      {
         get { return _dvdDemuxerOutputPath; }
         set
         {
            // A folder that does not exist is ignored without an error, so the previous path and
            // text box stay as they were; a null value also fails this test.
            if (Directory.Exists(value))
            {
               _dvdDemuxerOutputPath = value;
               textBoxDemuxerOutputPath.Text = _dvdDemuxerOutputPath;
            }
         }
      }

      #endregion


      #region Methods...

      /// <summary>
      /// Checks/unchecks a set of treeview nodes below and including the treeviw
      /// node indicated.
      /// </summary>
      /// <param name="treeNode">
      /// The parent treeview node to (un)check.
      /// </param>
      /// <param name="nodeChecked">
      /// True to check nodes otherwise False to uncheck nodes.
      /// </param>
      private void CheckAllTitleSetChildNodes(TreeNode treeNode, bool nodeChecked)
      {
         // check/uncheck parent and child node items
         foreach (TreeNode tsn in treeNode.Nodes)
         {
            tsn.Checked = nodeChecked;
            // Title-set nodes have no Tag, so this is null for them. Length 3 matches both
            // program-chain nodes ({0,i,j}) and video nodes ({3,i,j}), and either one makes every
            // stream flag of that chain follow the check state.
            int[] origIndexes = (int[])tsn.Tag;
            if ((origIndexes != null) && (origIndexes.Length == 3))
            {
               // Setting Checked in code raises AfterCheck with TreeViewAction.Unknown, which that
               // handler ignores, so the model flags must be written here directly.
               _dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].VideoChecked = tsn.Checked;
               for (int j = 0; j < _dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].AudioStreamRefs.Length; j++)
                  _dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].AudioStreamRefs[j].Checked = tsn.Checked;
               for (int j = 0; j < _dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].Subtitles.Length; j++)
                  _dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].Subtitles[j].Checked = tsn.Checked;
               // Finds the chain node by its title set and chain indexes; this relies on the tree
               // holding nodes in the same order as the model, which UpdateSourceTree ensures.
               for (int j = 0; j < treeViewTitleSets.Nodes[origIndexes[1]].Nodes[origIndexes[2]].Nodes.Count; j++)
                  treeViewTitleSets.Nodes[origIndexes[1]].Nodes[origIndexes[2]].Nodes[j].Checked = tsn.Checked;
            }
            // Recursion reaches stream nodes below a chain; their 4-element tags skip the block
            // above, since the chain's streams were already set through the chain or video node.
            if (tsn.Nodes.Count > 0)
               CheckAllTitleSetChildNodes(tsn, nodeChecked);
         }
      }


      /// <summary>
      /// Checks/unchecks a set of all treeview nodes.
      /// </summary>
      /// <param name="nodeChecked">
      /// True to check nodes otherwise False to uncheck nodes.
      /// </param>
      private void CheckAllTitleSetNodes(bool nodeChecked)
      {
         // check/uncheck parent and child node items
         foreach (TreeNode tsn in treeViewTitleSets.Nodes)
         {
            // Top-level nodes are title sets with a null Tag, so the model block below is skipped
            // for them and the model is updated through their children in the recursive call.
            tsn.Checked = nodeChecked;
            int[] origIndexes = (int[])tsn.Tag;
            if ((origIndexes != null) && (origIndexes.Length == 3))
            {
               _dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].VideoChecked = tsn.Checked;
               for (int j = 0; j < _dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].AudioStreamRefs.Length; j++)
                  _dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].AudioStreamRefs[j].Checked = tsn.Checked;
               for (int j = 0; j < _dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].Subtitles.Length; j++)
                  _dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].Subtitles[j].Checked = tsn.Checked;
               for (int j = 0; j < treeViewTitleSets.Nodes[origIndexes[1]].Nodes[origIndexes[2]].Nodes.Count; j++)
                  treeViewTitleSets.Nodes[origIndexes[1]].Nodes[origIndexes[2]].Nodes[j].Checked = tsn.Checked;
            }
            // Updates every chain and stream below this title set, both in the tree and in the
            // model.
            CheckAllTitleSetChildNodes(tsn, nodeChecked);
         }
      }


      /// <summary>
      /// Expands all tree view nodes representing DVD title sets.
      /// </summary>
      private void ExpandTitles()
      {
         // expand all title set items
         for (int i = 0; i < treeViewTitleSets.Nodes.Count; i++)
            treeViewTitleSets.Nodes[i].Expand();
      }


      /// <summary>
      /// Restores the DVD project tree view's previously selected index(es) after
      /// being reset by a (un)checking action.
      /// </summary>
      private void RestoreSourceTreeSelection()
      {
         // With no DVD open both selection indexes are -1 and there is no node to restore.
         if ((_selectedTitleSetIndex == -1) || (_selectedProgramChainIndex == -1))
            return;
         // Assumes both indexes still name an existing node, i.e. the tree has not been rebuilt
         // for a smaller DVD since they were set.
         treeViewTitleSets.SelectedNode =
            treeViewTitleSets.Nodes[_selectedTitleSetIndex].Nodes[_selectedProgramChainIndex];
         // Re-expands and focuses the selection after a check pass, then refreshes the chapters
         // icon and the details label for it.
         treeViewTitleSets.SelectedNode.ExpandAll();
         treeViewTitleSets.SelectedNode.EnsureVisible();
         treeViewTitleSets.Focus();
         this.UpdateMenus();
         this.UpdateSourceDetails();
      }


      /// <summary>
      /// Unchecks audio tracks and subtitles whose identified language is not English.
      /// </summary>
      private void UncheckNonEglishAudioTracks()
      {
         // BeginUpdate and EndUpdate keep the tree from redrawing for each of the many checkbox
         // changes.
         treeViewTitleSets.BeginUpdate();
         // Only third-level nodes (video, audio, subtitle) are visited; every one of them was
         // given a Tag by UpdateSourceTree, so the Tag is not null-checked here.
         for (int i = 0; i < treeViewTitleSets.Nodes.Count; i++)
            for (int j = 0; j < treeViewTitleSets.Nodes[i].Nodes.Count; j++)
               for (int k = 0; k < treeViewTitleSets.Nodes[i].Nodes[j].Nodes.Count; k++)
               {
                  TreeNode tnChild = treeViewTitleSets.Nodes[i].Nodes[j].Nodes[k];
                  int[] origIndexes = (int[])tnChild.Tag;
                  // Kind 1 is an audio node; its fourth tag element is the value UpdateSourceTree
                  // stored there, asr.Index, and it is used here to pick the AudioStreamRef.
                  if (origIndexes[0] == 1)
                  {
                     AudioStreamRef asr = _dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].AudioStreamRefs[origIndexes[3]];
                     if (asr.IsPresent)
                     {
                        // asr.Index selects the stream in the title set's AudioStreams, where the
                        // language is kept.
                        AudioStream ast = _dvd.TitleSets[origIndexes[1]].AudioStreams[asr.Index];
                        // A track stays checked when its language equals the entry at index 24 of
                        // Dvd.Utility.LanguageNames or is "Unspecified"; any other language
                        // unchecks both the model flag and the node.
                        if ((ast.Language != Dvd.Utility.LanguageNames[24]) && (ast.Language != "Unspecified"))
                        {
                           _dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].AudioStreamRefs[origIndexes[3]].Checked = false;
                           treeViewTitleSets.Nodes[i].Nodes[j].Nodes[k].Checked = false;
                        }
                     }
                  }
                  // Kind 2 is a subtitle node; here the fourth tag element is the subtitle's own
                  // position in the chain's Subtitles array.
                  if (origIndexes[0] == 2)
                  {
                     if ((_dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].Subtitles[origIndexes[3]].Language != Dvd.Utility.LanguageNames[24]) &&
                         (_dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].Subtitles[origIndexes[3]].Language != "Unspecified"))
                     {
                        _dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].Subtitles[origIndexes[3]].Checked = false;
                        treeViewTitleSets.Nodes[i].Nodes[j].Nodes[k].Checked = false;
                     }
                  }
               }
         treeViewTitleSets.EndUpdate();
      }


      /// <summary>
      /// Unchecks subtitle tracks.
      /// </summary>
      private void UncheckSubtitles()
      {
         // The model is cleared first for every chain of an open DVD, so subtitles without a tree
         // node are cleared too. The tree pass below then only updates the checkboxes.
         if (_dvd != null)
            for (int tsIdx = 0; tsIdx < _dvd.TitleSets.Length; tsIdx++)
               for (int pgcIdx = 0; pgcIdx < _dvd.TitleSets[tsIdx].ProgramChains.Length; pgcIdx++)
                  for (int subIdx = 0; subIdx < _dvd.TitleSets[tsIdx].ProgramChains[pgcIdx].Subtitles.Length; subIdx++)
                     _dvd.TitleSets[tsIdx].ProgramChains[pgcIdx].Subtitles[subIdx].Checked = false;

         // Kind 2 nodes are the subtitle nodes; the model was already cleared above, so only the
         // checkboxes change.
         treeViewTitleSets.BeginUpdate();
         for (int i = 0; i < treeViewTitleSets.Nodes.Count; i++)
            for (int j = 0; j < treeViewTitleSets.Nodes[i].Nodes.Count; j++)
               for (int k = 0; k < treeViewTitleSets.Nodes[i].Nodes[j].Nodes.Count; k++)
               {
                  TreeNode tnChild = treeViewTitleSets.Nodes[i].Nodes[j].Nodes[k];
                  int[] origIndexes = (int[])tnChild.Tag;
                  if (origIndexes[0] == 2)
                     treeViewTitleSets.Nodes[i].Nodes[j].Nodes[k].Checked = false;
               }
         treeViewTitleSets.EndUpdate();
      }


      /// <summary>
      /// Updates the state of the dialog's buttons.
      /// </summary>
      private void UpdateMenus()
      {
         // Both controls start off and are switched on only when their conditions hold, so each
         // call fully recomputes their state.
         buttonDemux.Enabled = false;
         pictureBoxChapters.Visible = false;

         // Demux needs a source path, an output path and a non-empty source text box; closing a
         // DVD clears only the text box, which is enough to disable Demux again.
         if (!String.IsNullOrEmpty(_dvdSourcePath) &&
             !String.IsNullOrEmpty(_dvdDemuxerOutputPath) &&
             !String.IsNullOrEmpty(textBoxDvdSourcePath.Text))
            buttonDemux.Enabled = true;

         // The chapters icon is shown only once a program chain is selected, so
         // pictureBoxChapters_Click can index with both selection fields.
         if ((_selectedTitleSetIndex != -1) && (_selectedProgramChainIndex != -1))
            pictureBoxChapters.Visible = true;
      }


      /// <summary>
      /// Rebuilds the DVD source tree view from the opened DVD.
      /// </summary>
      private void UpdateSourceTree()
      {
         // update the DVD source tree
         treeViewTitleSets.BeginUpdate();
         // The tree is rebuilt from scratch each time, so earlier node tags and check states are
         // discarded.
         treeViewTitleSets.Nodes.Clear();
         // Tree layout: title-set nodes at the top, program-chain nodes below them, and one video
         // node followed by audio and subtitle nodes below each chain.
         TreeNode tnt = null;
         TreeNode tnp;
         for (int i = 0; i < _dvd.TitleSets.Length; i++)
         {
            // add to project tree
            tnt = treeViewTitleSets.Nodes.Add("Title " + _dvd.TitleSets[i].Id.ToString("0#"));
            // Title-set nodes carry no Tag, so checking one in the tree reaches the model only
            // through its children.
            tnt.Checked = _dvd.TitleSets[i].Checked;

            // add PGC data atoms
            for (int j = 0; j < _dvd.TitleSets[i].ProgramChains.Length; j++)
            {
               // determine if node is checked or not based upon user preferences
               bool unCheckNode = false;
               // With the preference on, a chain with zero length or zero frames of duration has
               // its node and every stream node below it shown unchecked; only the tree checkboxes
               // are set this way, and the model's flags are left as read.
               if (_config.UncheckEmptyDvdPgcs &&
                   ((_dvd.TitleSets[i].ProgramChains[j].Length == 0) ||
                    (_dvd.TitleSets[i].ProgramChains[j].Duration.TotalFrames == 0L)))
               {
                  unCheckNode = true;
               }
               // Label example: chain Id 3 with a duration of 1 hour 2 minutes 5 seconds gives
               // "Program 03  [01:02:05]".
               tnp = tnt.Nodes.Add("Program " + _dvd.TitleSets[i].ProgramChains[j].Id.ToString("0#") + "  [" + _dvd.TitleSets[i].ProgramChains[j].Duration.ToString("hh:mm:ss") + "]");
               // Kind 0 marks a program-chain node; its three elements index the title set and
               // chain in the model.
               tnp.Tag = new int[] { 0, i, j };
               if (unCheckNode)
                  tnp.Checked = false;
               else
                  tnp.Checked = _dvd.TitleSets[i].ProgramChains[j].Checked;
               // Index -1 makes the node use the tree's default ImageIndex, 0, which is the Title
               // image shared with title-set nodes.
               tnp.ImageIndex = -1;
               tnp.SelectedImageIndex = -1;
               tnp.StateImageIndex = -1;

               // add video info
               StringBuilder sb = new StringBuilder();
               sb.Append(_dvd.TitleSets[i].VideoStandard);
               // Only 4:3 and 16:9 get a label; any other aspect ratio adds nothing here.
               if (_dvd.TitleSets[i].VideoAspectRatio == VideoAspectRatio.Aspect_1_33)
                  sb.Append(",  4:3");
               if (_dvd.TitleSets[i].VideoAspectRatio == VideoAspectRatio.Aspect_1_78)
                  sb.Append(",  16:9");
               // The three letterbox/pan-scan tests are mutually exclusive: letterbox only,
               // pan-scan only, or both; with neither flag set nothing is added.
               if ((_dvd.TitleSets[i].VideoAutoLetterbox ||
                    _dvd.TitleSets[i].VideoIsLetterBoxed) &&
                   !_dvd.TitleSets[i].VideoAutoPanScan)
                  sb.Append(" (Letterboxed)");
               if (!_dvd.TitleSets[i].VideoAutoLetterbox &&
                   !_dvd.TitleSets[i].VideoIsLetterBoxed &&
                   _dvd.TitleSets[i].VideoAutoPanScan)
                  sb.Append(" (PanScan)");
               if ((_dvd.TitleSets[i].VideoAutoLetterbox ||
                    _dvd.TitleSets[i].VideoIsLetterBoxed) &&
                   _dvd.TitleSets[i].VideoAutoPanScan)
                  sb.Append(" (Letterboxed/PanScan)");
               sb.Append(", " + _dvd.TitleSets[i].VideoResolution);
               sb.Append(",  " + _dvd.TitleSets[i].VideoCodingMode);
               sb.Append(",  " + _dvd.TitleSets[i].VideoFramerate);
               // The angle count is shown only for multi-angle chains.
               if (_dvd.TitleSets[i].ProgramChains[j].AnglesCount > 1)
                  sb.Append(",  " + _dvd.TitleSets[i].ProgramChains[j].AnglesCount.ToString() + " Angles");
               TreeNode tnv = tnp.Nodes.Add(sb.ToString());
               if (unCheckNode)
                  tnv.Checked = false;
               else
                  tnv.Checked = _dvd.TitleSets[i].ProgramChains[j].Checked;
               tnv.ImageIndex = 1;
               tnv.SelectedImageIndex = 1;
               tnv.StateImageIndex = 1;
               // Kind 3 marks the video node; its tag has three elements like a chain node, which
               // CheckAllTitleSetChildNodes relies on to update all of a chain's streams through
               // it.
               tnv.Tag = new int[] { 3, i, j };

               // add audio info
               sb.Length = 0;
               // Several refs in one chain can share a TrackId; the list makes each track ID
               // appear as one node, from the first present ref that carries it.
               List<int> trackIdsChecked = new List<int>();
               for (int k = 0; k < _dvd.TitleSets[i].ProgramChains[j].AudioStreamRefs.Length; k++)
               {
                  AudioStreamRef asr = _dvd.TitleSets[i].ProgramChains[j].AudioStreamRefs[k];
                  if (asr.IsPresent && !trackIdsChecked.Contains(asr.TrackId))
                  {
                     trackIdsChecked.Add(asr.TrackId);
                     AudioStream a = _dvd.TitleSets[i].AudioStreams[asr.Index];
                     sb.Append(a.CodingMode + ",  ");
                     sb.Append(a.ChannelCount.ToString() + "ch");
                     if ((a.Language.Length > 0) && (a.Language != "Unspecified"))
                        sb.Append(",  " + a.Language);
                     if ((a.CodeExtension.Length > 0) && (a.CodeExtension != "Unspecified"))
                        sb.Append(",  " + a.CodeExtension);
                     // The track ID is shown as two hex digits, e.g. 128 appears as "[80]".
                     sb.Append("  [" + asr.TrackId.ToString("X2") + "]");
                     TreeNode tna = tnp.Nodes.Add(sb.ToString());
                     if (unCheckNode)
                        tna.Checked = false;
                     else
                        tna.Checked = asr.Checked;
                     tna.ImageIndex = 2;
                     tna.SelectedImageIndex = 2;
                     tna.StateImageIndex = 2;
                     // Kind 1 marks an audio node; the fourth element stores asr.Index rather than
                     // the loop position k.
                     tna.Tag = new int[] { 1, i, j, asr.Index };
                     sb.Length = 0;
                  }
               }

               // add subtitle info
               for (int k = 0; k < _dvd.TitleSets[i].ProgramChains[j].Subtitles.Length; k++)
               {
                  Subtitle sst = _dvd.TitleSets[i].ProgramChains[j].Subtitles[k];
                  // Empty or "Unspecified" languages, and empty, "Unspecified" or "???"
                  // descriptions, are left out of the label.
                  if (sst.Language.Length > 0 && sst.Language != "Unspecified")
                     sb.Append(sst.Language + ",  ");
                  if ((sst.Description.Length > 0) && (sst.Description != "Unspecified") && (sst.Description != "???"))
                     sb.Append(sst.Description + ",  ");
                  sb.Append(Dvd.Utility.ConvertSubtitleAspectToName(sst.Aspect) + ",  ");
                  // The subpicture index is shown one-based: index 0 with track ID 32 gives
                  // "[1/20]".
                  sb.Append("[" + (sst.SubpictureIndex + 1).ToString() + "/" + sst.TrackId.ToString("X2") + "]");
                  TreeNode tns = tnp.Nodes.Add(sb.ToString());
                  if (unCheckNode)
                     tns.Checked = false;
                  else
                     tns.Checked = sst.Checked;

                  tns.ImageIndex = 3;
                  tns.SelectedImageIndex = 3;
                  tns.StateImageIndex = 3;
                  // Kind 2 marks a subtitle node; the fourth element is the position k in the
                  // chain's Subtitles array.
                  tns.Tag = new int[] { 2, i, j, k };
                  sb.Length = 0;
               }
            }
         }
         treeViewTitleSets.EndUpdate();
      }


      /// <summary>
      /// Updates the label showing the detailed information for the selected program.
      /// </summary>
      private void UpdateSourceDetails()
      {
         // With no selected chain the label is cleared; this is also the state after the DVD is
         // closed.
         if ((_selectedTitleSetIndex == -1) || (_selectedProgramChainIndex == -1))
         {
            labelTitleSetDetails.Text = String.Empty;
         }
         else
         {
            StringBuilder sb = new StringBuilder();
            if (_dvd.TitleSets[_selectedTitleSetIndex].ProgramChains[_selectedProgramChainIndex].AnglesCount > 1)
            sb.Append(_dvd.TitleSets[_selectedTitleSetIndex].ProgramChains[_selectedProgramChainIndex].AnglesCount.ToString() + " Angles,  ");
            // Example: 12 programs and 1 cell give "12 Chapters,  1 Cell,  ", since Pluralize
            // picks the form from the count.
            sb.Append(_dvd.TitleSets[_selectedTitleSetIndex].ProgramChains[_selectedProgramChainIndex].Programs.Length.ToString() + " " +
                      Utility.Pluralize("Chapter", "Chapters", _dvd.TitleSets[_selectedTitleSetIndex].ProgramChains[_selectedProgramChainIndex].Programs.Length) + ",  ");
            sb.Append(_dvd.TitleSets[_selectedTitleSetIndex].ProgramChains[_selectedProgramChainIndex].Cells.Length.ToString() + " " +
                      Utility.Pluralize("Cell", "Cells", _dvd.TitleSets[_selectedTitleSetIndex].ProgramChains[_selectedProgramChainIndex].Cells.Length) + ",  ");
            // Length is divided by 1024 with integer division and shown with group separators,
            // e.g. 5,242,880 gives "5,120 KB".
            sb.Append((_dvd.TitleSets[_selectedTitleSetIndex].ProgramChains[_selectedProgramChainIndex].Length / 1024L).ToString("#,0") + " KB");
            labelTitleSetDetails.Text = sb.ToString();
            sb.Length = 0;
         }
      }


      /// <summary>
      /// Browses for a destination path for the demuxed DVD content.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// An EventArgs object containing event data.
      /// </param>
      private void buttonBrowseDvdOutputPath_Click(object sender, EventArgs e)
      {
         // The dialog opens at the current output folder; on Cancel nothing changes.
         FolderBrowserDialog browse = new FolderBrowserDialog();
         browse.Description = "Select a destination folder.";
         browse.SelectedPath = _dvdDemuxerOutputPath;
         if (browse.ShowDialog() == DialogResult.OK)
         {
            // Assigned to the field directly, so the setter's Directory.Exists test is not applied
            // here.
            _dvdDemuxerOutputPath = browse.SelectedPath;
            textBoxDemuxerOutputPath.Text = _dvdDemuxerOutputPath;
            this.UpdateMenus();
         }
         browse.Dispose();
      }


      /// <summary>
      /// Changes the destination browse button image.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// A MouseEventArgs object containing event data.
      /// </param>
      private void buttonBrowseDvdOutputPath_MouseDown(object sender, MouseEventArgs e)
      {
         // Index 3 is the pressed output-browse image; MouseUp restores index 2.
         buttonBrowseDvdOutputPath.Image = imageList1.Images[3];
      }


      /// <summary>
      /// Changes the destination browse button image.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// A MouseEventArgs object containing event data.
      /// </param>
      private void buttonBrowseDvdOutputPath_MouseUp(object sender, MouseEventArgs e)
      {
         // Restores the released image set in the constructor.
         buttonBrowseDvdOutputPath.Image = imageList1.Images[2];
      }


      /// <summary>
      /// Browses for DVD content.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// An EventArgs object containing event data.
      /// </param>
      private void buttonBrowseDvdSourcePath_Click(object sender, EventArgs e)
      {
         // The folder browser starts at the last opened source and cannot create folders, since a
         // source must already exist.
         FolderBrowserDialog browse = new FolderBrowserDialog();
         browse.Description = "Select the DVD drive or 'VIDEO_TS' folder.";
         browse.SelectedPath = _dvdSourcePath;
         browse.ShowNewFolderButton = false;

         // stop unless the selected folder contains DVD content
         bool ifoFileFound = false;
         // A cancelled browse leaves any currently open DVD, tree and selection untouched.
         if (browse.ShowDialog() == DialogResult.Cancel)
         {
            browse.Dispose();
            return;
         }
         // Either the selected folder itself or its VIDEO_TS subfolder must contain VIDEO_TS.IFO.
         if (File.Exists(browse.SelectedPath + @"\VIDEO_TS.IFO"))
            ifoFileFound = true;
         if (File.Exists(browse.SelectedPath + @"\VIDEO_TS\VIDEO_TS.IFO"))
            ifoFileFound = true;
         if (!ifoFileFound)
         {
            MessageBox.Show("The drive or folder does not contain DVD content.", "DVD Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
            browse.Dispose();
            return;
         }

         // The reader gets a path that ends in a backslash and points at the folder that holds
         // VIDEO_TS.IFO. Collapsing "\\" handles a selected drive root such as "D:\", which would
         // otherwise become "D:\\"; the first two characters are kept, so a network path such as
         // "\\server\share" keeps its leading "\\".
         _dvdSourcePath = browse.SelectedPath + @"\";
         // When the IFO is in the VIDEO_TS subfolder, the reader is pointed at that subfolder
         // instead of the selected one.
         if (File.Exists(browse.SelectedPath + @"\VIDEO_TS\VIDEO_TS.IFO"))
            _dvdSourcePath += @"VIDEO_TS\";
         _dvdSourcePath = _dvdSourcePath.Substring(0, 2) + _dvdSourcePath.Substring(2).Replace(@"\\", @"\");
         _dvd = new IfoReader(_dvdSourcePath);
         // The region label is set from the new reader before the tree is built from it.
         labelDvdRegions.Text = "Region: " + _dvd.RegionString;
         textBoxDvdSourcePath.Text = _dvdSourcePath;
         this.UpdateSourceTree();
         this.UpdateMenus();
         this.UpdateSourceDetails();

         // The preferences run in this order on the freshly built tree: expand titles, uncheck
         // tracks by language, then uncheck all subtitles.
         if (_config.ExpandDvdTitles)
            ExpandTitles();
         if (_config.UncheckNonEnglishAudioTracks)
            UncheckNonEglishAudioTracks();
         if (_config.UncheckSubtitles)
            UncheckSubtitles();

         // attempt to set a eyecatching source selection
         _selectedTitleSetIndex = _dvd.MainTitleSetId - 1;
         _selectedProgramChainIndex = _dvd.MainProgramChainId - 1;
         // The selection is set in code, so NodeMouseClick does not fire. UpdateMenus and
         // UpdateSourceDetails run again so the chapters icon and the details label show it.
         treeViewTitleSets.SelectedNode = treeViewTitleSets.Nodes[_selectedTitleSetIndex].Nodes[_selectedProgramChainIndex];
         treeViewTitleSets.SelectedNode.EnsureVisible();
         treeViewTitleSets.Focus();
         this.UpdateMenus();
         this.UpdateSourceDetails();

         // close folder browser
         buttonBrowseDvdSourcePath.Visible = false;
         buttonCloseDvdSourcePath.Visible = true;
         // The folder browser is disposed on every exit path: cancel, missing IFO and success.
         browse.Dispose();
      }

      /// <summary>
      /// Changes the source browse button image.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// A MouseEventArgs object containing event data.
      /// </param>
      private void buttonBrowseDvdSourcePath_MouseDown(object sender, MouseEventArgs e)
      {
         // Index 1 is the pressed DVD-browse image; MouseUp restores index 0.
         buttonBrowseDvdSourcePath.Image = imageList1.Images[1];
      }


      /// <summary>
      /// Changes the source browse button image.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// A MouseEventArgs object containing event data.
      /// </param>
      private void buttonBrowseDvdSourcePath_MouseUp(object sender, MouseEventArgs e)
      {
         // Restores the released DVD-browse image.
         buttonBrowseDvdSourcePath.Image = imageList1.Images[0];
      }


      /// <summary>
      /// Closes DVD content.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// An EventArgs object containing event data.
      /// </param>
      private void buttonCloseDvdSourcePath_Click(object sender, EventArgs e)
      {
         // Guards against the close button being clicked with no reader open.
         if (_dvd != null)
         {
            _dvd.Close();
            _dvd = null;
         }

         buttonBrowseDvdSourcePath.Visible = true;
         buttonCloseDvdSourcePath.Visible = false;
         // Clearing the tree and resetting both indexes to -1 keeps RestoreSourceTreeSelection,
         // the chapters icon and the details label from using stale nodes.
         treeViewTitleSets.Nodes.Clear();
         labelDvdRegions.Text = String.Empty;
         _selectedTitleSetIndex = -1;
         _selectedProgramChainIndex = -1;
         // _dvdSourcePath keeps its value for the next browse dialog; clearing this text box alone
         // disables Demux in UpdateMenus.
         textBoxDvdSourcePath.Text = String.Empty;
         this.UpdateMenus();
         this.UpdateSourceDetails();
      }


      /// <summary>
      /// Changes the close dvd source button image.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// A MouseEventArgs object containing event data.
      /// </param>
      private void buttonCloseDvdSourcePath_MouseDown(object sender, MouseEventArgs e)
      {
         // Index 5 is the pressed close image; MouseUp restores index 4.
         buttonCloseDvdSourcePath.Image = imageList1.Images[5];
      }


      /// <summary>
      /// Changes the close dvd source button image.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// A MouseEventArgs object containing event data.
      /// </param>
      private void buttonCloseDvdSourcePath_MouseUp(object sender, MouseEventArgs e)
      {
         // Restores the released close image.
         buttonCloseDvdSourcePath.Image = imageList1.Images[4];
      }


      /// <summary>
      /// Demuxes the current set of video/audio/subtitle tracks selected for demuxing.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// An EventArgs object containing event data.
      /// </param>
      private void buttonDemux_Click(object sender, EventArgs e)
      {
         // An empty tree means no DVD is open, so _dvd would be null for the steps below.
         if (treeViewTitleSets.Nodes.Count == 0)
         {
            MessageBox.Show("A DVD must be opened before it can be demuxed.", "DVD Not Open", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }

         // check available space in output folder
         DriveInfo driveInfo = new DriveInfo(_dvdDemuxerOutputPath);
         // The estimate allows 2.5 times the checked chains' length. Example: 4,294,967,296 bytes
         // checked gives 10,737,418,240 needed; with 8,589,934,592 free, 2,147,483,648 bytes are
         // missing, reported as 2048 MB.
         long spaceNeeded =
             Convert.ToInt64(Math.Ceiling(_dvd.CheckedProgramChainsLength * 2.5 - driveInfo.AvailableFreeSpace));
         if (spaceNeeded > 0L)
         {
            MessageBox.Show("Cannot demux the DVD because there is not enough free\n" +
                            "disk space.\n\n" +
                            "Unselect DVD items or delete unnecessary files from the\n" +
                            "disk to increase free space.\n\n" +
                            "Requires at least " + (spaceNeeded/1048576L).ToString() + " MB additional free space.",
                            "Low Disk Space", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }
         // Any existing file in the output folder, not just a name clash, triggers the overwrite
         // prompt; answering No cancels before any file is written.
         string[] destinationFiles = Directory.GetFiles(_dvdDemuxerOutputPath);
         if (destinationFiles.Length > 0)
         {
            if (MessageBox.Show("The destination folder is not empty. Demuxing\n" +
                            "the DVD may overwrite files in the folder.\n\n" +
                            "Continue with demuxing?", "Overwrite Folder", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
               return;
            }
         }
         destinationFiles = null;

         // gather list of pgc chapter start times
         int pgcCheckedNodes = 0;
         // Counts the chains whose model Checked flag is set; this dialog writes VideoChecked and
         // the stream flags but not Checked itself.
         for (int i = 0; i < _dvd.TitleSets.Length; i++)
            for (int j = 0; j < _dvd.TitleSets[i].ProgramChains.Length; j++)
               if (_dvd.TitleSets[i].ProgramChains[j].Checked)
               {
                  pgcCheckedNodes++;
                  if (_config.WriteDvdChapterFiles)
                  {
                     // File names combine two-digit title set and chain IDs, e.g. "VTS_01_PGC_02 -
                     // Chapter Information - Scenarist.txt"; existing files of that name are
                     // overwritten.
                     File.WriteAllLines(_dvdDemuxerOutputPath + @"\VTS_" + _dvd.TitleSets[i].Id.ToString("00") + @"_PGC_" + _dvd.TitleSets[i].ProgramChains[j].Id.ToString("00") + " - Chapter Information - Scenarist.txt", _dvd.TitleSets[i].ProgramChains[j].ChapterTimecodes);
                     // The IfoEdit file is written before the array is rewritten in CCE form
                     // below.
                     File.WriteAllLines(_dvdDemuxerOutputPath + @"\VTS_" + _dvd.TitleSets[i].Id.ToString("00") + @"_PGC_" + _dvd.TitleSets[i].ProgramChains[j].Id.ToString("00") + " - Chapter Information - IfoEdit.txt", _dvd.TitleSets[i].ProgramChains[j].ChapterEndFrames);
                     string[] cceChapterStarts = _dvd.TitleSets[i].ProgramChains[j].ChapterEndFrames;
                     if (cceChapterStarts.Length > 0)
                     {
                        // Walks downward so each element reads its predecessor before that one is
                        // overwritten, turning chapter end frames into chapter start lines.
                        // Example: {100, 250, 400} becomes {"chapter=0:", "chapter=100:",
                        // "chapter=250:"}.
                        for (int k = cceChapterStarts.Length - 1; k > 0; k--)
                           cceChapterStarts[k] = "chapter=" + cceChapterStarts[k - 1] + ":";
                        cceChapterStarts[0] = "chapter=0:";
                        File.WriteAllLines(_dvdDemuxerOutputPath + @"\VTS_" + _dvd.TitleSets[i].Id.ToString("00") + @"_PGC_" + _dvd.TitleSets[i].ProgramChains[j].Id.ToString("00") + " - Chapter Information - CCE.txt", cceChapterStarts);
                     }
                  }
               }

         // With no checked chains no progress dialog and no result message are shown, though
         // chapter files may not exist either.
         if (pgcCheckedNodes > 0)
         {
            // start demuxing all the selected items
            DemuxDvdProgressDialog demuxProgress = new DemuxDvdProgressDialog(_dvd, _dvdDemuxerOutputPath);
            // Runs modally, so Status and DamagedPrograms are read only after demuxing has ended.
            demuxProgress.ShowDialog();
            String demuxerResult = "Demuxing of selected programs completed.";
            if (demuxProgress.Status == JobStatus.Cancelled)
               demuxerResult = "Demuxing of selected programs cancelled.";
            if (demuxProgress.Status == JobStatus.Failed)
               demuxerResult = "Demuxing of selected programs failed.";
            // The later checks override earlier ones; when none match, the completed message
            // stands.
            if (demuxProgress.Status == JobStatus.CompletedWarning)
               demuxerResult = "Demuxing of selected programs completed but one\n" +
                               "or more programs are damaged:\n\n" +
                               String.Join("\n", demuxProgress.DamagedPrograms.ToArray());
            demuxProgress.Dispose();
            MessageBox.Show(demuxerResult, "Demuxer", MessageBoxButtons.OK, MessageBoxIcon.Information);
         }
      }


      /// <summary>
      /// Collapses all project tree view nodes.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// An EventArgs object containing event data.
      /// </param>
      private void contextMenuItemTitleSetsCollapseAll_Click(object sender, EventArgs e)
      {
         // Collapses every level, title sets included.
         treeViewTitleSets.CollapseAll();
      }


      /// <summary>
      /// Expands all tree view nodes.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// An EventArgs object containing event data.
      /// </param>
      private void contextMenuItemTitleSetsExpandAll_Click(object sender, EventArgs e)
      {
         treeViewTitleSets.ExpandAll();
      }


      /// <summary>
      /// Expands all project tree view titleset nodes.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// An EventArgs object containing event data.
      /// </param>
      private void contextMenuItemTitleSetsExpandTitles_Click(object sender, EventArgs e)
      {
         // Expands only title-set nodes, showing their chains but not the streams below them.
         ExpandTitles();
      }


      /// <summary>
      /// Selects all project tree view nodes.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// An EventArgs object containing event data.
      /// </param>
      private void contextMenuItemTitleSetsSelectAll_Click(object sender, EventArgs e)
      {
         // Unlike Select None, this pass is wrapped in BeginUpdate and EndUpdate.
         treeViewTitleSets.BeginUpdate();
         CheckAllTitleSetNodes(true);
         this.RestoreSourceTreeSelection();
         treeViewTitleSets.EndUpdate();
      }


      /// <summary>
      /// Unselects all project tree view nodes.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// An EventArgs object containing event data.
      /// </param>
      private void contextMenuItemTitleSetsSelectNone_Click(object sender, EventArgs e)
      {
         // Clears every checkbox and every stream flag of every chain, then reselects the chain
         // that was selected before.
         CheckAllTitleSetNodes(false);
         this.RestoreSourceTreeSelection();
      }


      /// <summary>
      /// Unselects all project tree view subtitle nodes.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// An EventArgs object containing event data.
      /// </param>
      private void contextMenuItemTitleSetsUncheckSubtitles_Click(object sender, EventArgs e)
      {
         // Clears subtitle flags in the model and the tree, then reselects the previous chain.
         this.UncheckSubtitles();
         this.RestoreSourceTreeSelection();
      }


      /// <summary>
      /// Unchecks audio tracks whose identified language is not English.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// An EventArgs object containing event data.
      /// </param>
      private void contextMenuItemTitleSetsUncheckNonEnglishAudioTracks_Click(object sender, EventArgs e)
      {
         // Unlike the other check actions, this one does not restore the selection afterwards.
         this.UncheckNonEglishAudioTracks();
      }


      /// <summary>
      /// Shows the edit chapter times dialog for the currently selected PGC.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// An EventArgs object containing event data.
      /// </param>
      private void pictureBoxChapters_Click(object sender, EventArgs e)
      {
         // Reachable only while the icon is visible, which UpdateMenus allows only when both
         // selection indexes are set.
         EditDvdPgcChaptersDialog edpcDlg = new EditDvdPgcChaptersDialog(_dvd.TitleSets[_selectedTitleSetIndex], _dvd.TitleSets[_selectedTitleSetIndex].ProgramChains[_selectedProgramChainIndex]);
         edpcDlg.ShowDialog();
         edpcDlg.Dispose();
      }


      /// <summary>
      /// Changes the chapter editor button image.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// A MouseEventArgs object containing event data.
      /// </param>
      private void pictureBoxChapters_MouseDown(object sender, MouseEventArgs e)
      {
         // Index 5 is the pressed chapters image; MouseUp restores index 4.
         pictureBoxChapters.Image = imageList2.Images[5];
      }


      /// <summary>
      /// Changes the chapter editor button image.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// A MouseEventArgs object containing event data.
      /// </param>
      private void pictureBoxChapters_MouseUp(object sender, MouseEventArgs e)
      {
         // Restores the released chapters image.
         pictureBoxChapters.Image = imageList2.Images[4];
      }


      /// <summary>
      /// Forces any child nodes checked state to be the same as the state
      /// of its parent node.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// A TreeViewEventArgs object containing event data.
      /// </param>
      private void treeViewTitleSets_AfterCheck(object sender, TreeViewEventArgs e)
      {
         // Checks made in code raise Unknown; skipping them stops the propagation below from
         // re-entering this handler for every child it changes.
         if (TreeViewAction.Unknown != e.Action)
         {
            // A node with children is a title set or a chain; the child pass updates both the tree
            // and the model.
            if (e.Node.Nodes.Count > 0)
               CheckAllTitleSetChildNodes(e.Node, e.Node.Checked);
            else
            {
               int[] origIndexes = (int[])e.Node.Tag;
               // Only leaf stream nodes reach here; the first tag element selects video (3), audio
               // (1) or subtitle (2), and the fourth is used as stored in the tag.
               if ((origIndexes.Length == 3) || (origIndexes.Length == 4))
               {
                  if (origIndexes[0] == 3)
                     _dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].VideoChecked = e.Node.Checked;
                  if (origIndexes[0] == 1)
                     _dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].AudioStreamRefs[origIndexes[3]].Checked = e.Node.Checked;
                  if (origIndexes[0] == 2)
                     _dvd.TitleSets[origIndexes[1]].ProgramChains[origIndexes[2]].Subtitles[origIndexes[3]].Checked = e.Node.Checked;
               }
            }
         }
      }


      /// <summary>
      /// Updates the source selection details.
      /// </summary>
      /// <param name="sender">
      /// The control messaging the event.
      /// </param>
      /// <param name="e">
      /// A TreeNodeMouseClickEventArgs object containing event data.
      /// </param>
      private void treeViewTitleSets_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
      {
         // Title-set nodes have a null Tag, so clicking them leaves the selection unchanged.
         int[] origIndexes = (int[])e.Node.Tag;
         if ((origIndexes != null) && ((origIndexes.Length == 3) || (origIndexes.Length == 4)))
         {
            // A video, audio or subtitle node selects the chain it belongs to, since every tag
            // carries the chain and title set indexes.
            _selectedProgramChainIndex = origIndexes[2];
            _selectedTitleSetIndex = origIndexes[1];
            this.UpdateSourceDetails();
            this.UpdateMenus();
         }
      }

      #endregion

      #region Private Windows Forms Stuff...

      /// <summary>
      /// Owns the context menu, image lists and tooltip created in InitializeComponent, so
      /// disposing it releases them.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // Only a Dispose call (disposing true) releases the component container; a finalizer run
         // skips it.
         if (disposing && (components != null))
            components.Dispose();

         base.Dispose(disposing);
      }



      /// <summary>
      /// This method is required for Windows Forms designer support.
      /// Do not change the method contents inside the source code editor. The Forms designer might
      /// not be able to load this method if it was changed manually.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.treeViewTitleSets = new System.Windows.Forms.TreeView();
         this.contextMenuStripTitleSets = new System.Windows.Forms.ContextMenuStrip(this.components);
         this.contextMenuItemTitleSetsExpandAll = new System.Windows.Forms.ToolStripMenuItem();
         this.contextMenuItemTitleSetsExpandTitles = new System.Windows.Forms.ToolStripMenuItem();
         this.contextMenuItemTitleSetsCollapseAll = new System.Windows.Forms.ToolStripMenuItem();
         this.contextMenuItemTitleSetsDivider1 = new System.Windows.Forms.ToolStripSeparator();
         this.contextMenuItemTitleSetsSelectAll = new System.Windows.Forms.ToolStripMenuItem();
         this.contextMenuItemTitleSetsSelecNone = new System.Windows.Forms.ToolStripMenuItem();
         this.contextMenuItemTitleSetsDivider2 = new System.Windows.Forms.ToolStripSeparator();
         this.contextMenuItemTitleSetsUncheckSubtitles = new System.Windows.Forms.ToolStripMenuItem();
         this.contextMenuItemTitleSetsUncheckNonEnglishAudioTracks = new System.Windows.Forms.ToolStripMenuItem();
         this.imageList2 = new System.Windows.Forms.ImageList(this.components);
         this.imageList1 = new System.Windows.Forms.ImageList(this.components);
         this.buttonClose = new System.Windows.Forms.Button();
         this.textBoxDemuxerOutputPath = new System.Windows.Forms.TextBox();
         this.textBoxDvdSourcePath = new System.Windows.Forms.TextBox();
         this.groupBoxDvd = new System.Windows.Forms.GroupBox();
         this.pictureBoxChapters = new System.Windows.Forms.PictureBox();
         this.labelTitleSetDetails = new System.Windows.Forms.Label();
         this.labelDvdRegions = new System.Windows.Forms.Label();
         this.buttonBrowseDvdSourcePath = new System.Windows.Forms.PictureBox();
         this.buttonCloseDvdSourcePath = new System.Windows.Forms.PictureBox();
         this.groupBoxDestination = new System.Windows.Forms.GroupBox();
         this.buttonBrowseDvdOutputPath = new System.Windows.Forms.PictureBox();
         this.buttonDemux = new System.Windows.Forms.Button();
         this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
         this.contextMenuStripTitleSets.SuspendLayout();
         this.groupBoxDvd.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.pictureBoxChapters)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.buttonBrowseDvdSourcePath)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.buttonCloseDvdSourcePath)).BeginInit();
         this.groupBoxDestination.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.buttonBrowseDvdOutputPath)).BeginInit();
         this.SuspendLayout();
         // 
         // treeViewTitleSets
         // 
         this.treeViewTitleSets.CheckBoxes = true;
         this.treeViewTitleSets.ContextMenuStrip = this.contextMenuStripTitleSets;
         this.treeViewTitleSets.HideSelection = false;
         this.treeViewTitleSets.ImageIndex = 0;
         this.treeViewTitleSets.ImageList = this.imageList2;
         this.treeViewTitleSets.Location = new System.Drawing.Point(16, 48);
         this.treeViewTitleSets.Name = "treeViewTitleSets";
         this.treeViewTitleSets.SelectedImageIndex = 0;
         this.treeViewTitleSets.Size = new System.Drawing.Size(402, 183);
         this.treeViewTitleSets.TabIndex = 2;
         this.treeViewTitleSets.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewTitleSets_AfterCheck);
         this.treeViewTitleSets.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewTitleSets_NodeMouseClick);
         // 
         // contextMenuStripTitleSets
         // 
         this.contextMenuStripTitleSets.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuItemTitleSetsExpandAll,
            this.contextMenuItemTitleSetsExpandTitles,
            this.contextMenuItemTitleSetsCollapseAll,
            this.contextMenuItemTitleSetsDivider1,
            this.contextMenuItemTitleSetsSelectAll,
            this.contextMenuItemTitleSetsSelecNone,
            this.contextMenuItemTitleSetsDivider2,
            this.contextMenuItemTitleSetsUncheckSubtitles,
            this.contextMenuItemTitleSetsUncheckNonEnglishAudioTracks});
         this.contextMenuStripTitleSets.Name = "contextMenuStripTitleSets";
         this.contextMenuStripTitleSets.Size = new System.Drawing.Size(238, 192);
         // 
         // contextMenuItemTitleSetsExpandAll
         // 
         this.contextMenuItemTitleSetsExpandAll.Name = "contextMenuItemTitleSetsExpandAll";
         this.contextMenuItemTitleSetsExpandAll.Size = new System.Drawing.Size(237, 22);
         this.contextMenuItemTitleSetsExpandAll.Text = "Expand All";
         this.contextMenuItemTitleSetsExpandAll.Click += new System.EventHandler(this.contextMenuItemTitleSetsExpandAll_Click);
         // 
         // contextMenuItemTitleSetsExpandTitles
         // 
         this.contextMenuItemTitleSetsExpandTitles.Name = "contextMenuItemTitleSetsExpandTitles";
         this.contextMenuItemTitleSetsExpandTitles.Size = new System.Drawing.Size(237, 22);
         this.contextMenuItemTitleSetsExpandTitles.Text = "Expand Titles";
         this.contextMenuItemTitleSetsExpandTitles.Click += new System.EventHandler(this.contextMenuItemTitleSetsExpandTitles_Click);
         // 
         // contextMenuItemTitleSetsCollapseAll
         // 
         this.contextMenuItemTitleSetsCollapseAll.Name = "contextMenuItemTitleSetsCollapseAll";
         this.contextMenuItemTitleSetsCollapseAll.Size = new System.Drawing.Size(237, 22);
         this.contextMenuItemTitleSetsCollapseAll.Text = "Collapse All";
         this.contextMenuItemTitleSetsCollapseAll.Click += new System.EventHandler(this.contextMenuItemTitleSetsCollapseAll_Click);
         // 
         // contextMenuItemTitleSetsDivider1
         // 
         this.contextMenuItemTitleSetsDivider1.Name = "contextMenuItemTitleSetsDivider1";
         this.contextMenuItemTitleSetsDivider1.Size = new System.Drawing.Size(234, 6);
         // 
         // contextMenuItemTitleSetsSelectAll
         // 
         this.contextMenuItemTitleSetsSelectAll.Name = "contextMenuItemTitleSetsSelectAll";
         this.contextMenuItemTitleSetsSelectAll.Size = new System.Drawing.Size(237, 22);
         this.contextMenuItemTitleSetsSelectAll.Text = "Select All";
         this.contextMenuItemTitleSetsSelectAll.Click += new System.EventHandler(this.contextMenuItemTitleSetsSelectAll_Click);
         // 
         // contextMenuItemTitleSetsSelecNone
         // 
         this.contextMenuItemTitleSetsSelecNone.Name = "contextMenuItemTitleSetsSelecNone";
         this.contextMenuItemTitleSetsSelecNone.Size = new System.Drawing.Size(237, 22);
         this.contextMenuItemTitleSetsSelecNone.Text = "Select None";
         this.contextMenuItemTitleSetsSelecNone.Click += new System.EventHandler(this.contextMenuItemTitleSetsSelectNone_Click);
         // 
         // contextMenuItemTitleSetsDivider2
         // 
         this.contextMenuItemTitleSetsDivider2.Name = "contextMenuItemTitleSetsDivider2";
         this.contextMenuItemTitleSetsDivider2.Size = new System.Drawing.Size(234, 6);
         // 
         // contextMenuItemTitleSetsUncheckSubtitles
         // 
         this.contextMenuItemTitleSetsUncheckSubtitles.Name = "contextMenuItemTitleSetsUncheckSubtitles";
         this.contextMenuItemTitleSetsUncheckSubtitles.Size = new System.Drawing.Size(237, 22);
         this.contextMenuItemTitleSetsUncheckSubtitles.Text = "Uncheck Subtitles";
         this.contextMenuItemTitleSetsUncheckSubtitles.Click += new System.EventHandler(this.contextMenuItemTitleSetsUncheckSubtitles_Click);
         // 
         // contextMenuItemTitleSetsUncheckNonEnglishAudioTracks
         // 
         this.contextMenuItemTitleSetsUncheckNonEnglishAudioTracks.Name = "contextMenuItemTitleSetsUncheckNonEnglishAudioTracks";
         this.contextMenuItemTitleSetsUncheckNonEnglishAudioTracks.Size = new System.Drawing.Size(237, 22);
         this.contextMenuItemTitleSetsUncheckNonEnglishAudioTracks.Text = "Uncheck Non-English Audio Tracks";
         this.contextMenuItemTitleSetsUncheckNonEnglishAudioTracks.Click += new System.EventHandler(this.contextMenuItemTitleSetsUncheckNonEnglishAudioTracks_Click);
         // 
         // imageList2
         // 
         this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
         this.imageList2.ImageSize = new System.Drawing.Size(16, 16);
         this.imageList2.TransparentColor = System.Drawing.Color.Fuchsia;
         // 
         // imageList1
         // 
         this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
         this.imageList1.ImageSize = new System.Drawing.Size(24, 24);
         this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
         // 
         // buttonClose
         // 
         this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.buttonClose.Location = new System.Drawing.Point(244, 358);
         this.buttonClose.Name = "buttonClose";
         this.buttonClose.Size = new System.Drawing.Size(75, 23);
         this.buttonClose.TabIndex = 5;
         this.buttonClose.Text = "Close";
         this.buttonClose.UseVisualStyleBackColor = true;
         // 
         // textBoxDemuxerOutputPath
         // 
         this.textBoxDemuxerOutputPath.Location = new System.Drawing.Point(16, 19);
         this.textBoxDemuxerOutputPath.Name = "textBoxDemuxerOutputPath";
         this.textBoxDemuxerOutputPath.ReadOnly = true;
         this.textBoxDemuxerOutputPath.Size = new System.Drawing.Size(372, 20);
         this.textBoxDemuxerOutputPath.TabIndex = 3;
         // 
         // textBoxDvdSourcePath
         // 
         this.textBoxDvdSourcePath.Location = new System.Drawing.Point(16, 18);
         this.textBoxDvdSourcePath.Name = "textBoxDvdSourcePath";
         this.textBoxDvdSourcePath.ReadOnly = true;
         this.textBoxDvdSourcePath.Size = new System.Drawing.Size(372, 20);
         this.textBoxDvdSourcePath.TabIndex = 1;
         // 
         // groupBoxDvd
         // 
         this.groupBoxDvd.Controls.Add(this.pictureBoxChapters);
         this.groupBoxDvd.Controls.Add(this.labelTitleSetDetails);
         this.groupBoxDvd.Controls.Add(this.labelDvdRegions);
         this.groupBoxDvd.Controls.Add(this.buttonBrowseDvdSourcePath);
         this.groupBoxDvd.Controls.Add(this.treeViewTitleSets);
         this.groupBoxDvd.Controls.Add(this.textBoxDvdSourcePath);
         this.groupBoxDvd.Controls.Add(this.buttonCloseDvdSourcePath);
         this.groupBoxDvd.Location = new System.Drawing.Point(12, 12);
         this.groupBoxDvd.Name = "groupBoxDvd";
         this.groupBoxDvd.Size = new System.Drawing.Size(436, 270);
         this.groupBoxDvd.TabIndex = 0;
         this.groupBoxDvd.TabStop = false;
         this.groupBoxDvd.Text = "Source";
         // 
         // pictureBoxChapters
         // 
         this.pictureBoxChapters.Location = new System.Drawing.Point(402, 242);
         this.pictureBoxChapters.Name = "pictureBoxChapters";
         this.pictureBoxChapters.Size = new System.Drawing.Size(16, 16);
         this.pictureBoxChapters.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
         this.pictureBoxChapters.TabIndex = 9;
         this.pictureBoxChapters.TabStop = false;
         this.toolTip1.SetToolTip(this.pictureBoxChapters, "View Chapters");
         this.pictureBoxChapters.Click += new System.EventHandler(this.pictureBoxChapters_Click);
         this.pictureBoxChapters.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxChapters_MouseDown);
         this.pictureBoxChapters.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxChapters_MouseUp);
         // 
         // labelTitleSetDetails
         // 
         this.labelTitleSetDetails.AutoSize = true;
         this.labelTitleSetDetails.Location = new System.Drawing.Point(185, 243);
         this.labelTitleSetDetails.Name = "labelTitleSetDetails";
         this.labelTitleSetDetails.Size = new System.Drawing.Size(0, 13);
         this.labelTitleSetDetails.TabIndex = 0;
         // 
         // labelDvdRegions
         // 
         this.labelDvdRegions.AutoSize = true;
         this.labelDvdRegions.Location = new System.Drawing.Point(13, 243);
         this.labelDvdRegions.Name = "labelDvdRegions";
         this.labelDvdRegions.Size = new System.Drawing.Size(0, 13);
         this.labelDvdRegions.TabIndex = 0;
         // 
         // buttonBrowseDvdSourcePath
         // 
         this.buttonBrowseDvdSourcePath.Location = new System.Drawing.Point(394, 15);
         this.buttonBrowseDvdSourcePath.Name = "buttonBrowseDvdSourcePath";
         this.buttonBrowseDvdSourcePath.Size = new System.Drawing.Size(24, 24);
         this.buttonBrowseDvdSourcePath.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
         this.buttonBrowseDvdSourcePath.TabIndex = 6;
         this.buttonBrowseDvdSourcePath.TabStop = false;
         this.toolTip1.SetToolTip(this.buttonBrowseDvdSourcePath, "Browse DVD");
         this.buttonBrowseDvdSourcePath.Click += new System.EventHandler(this.buttonBrowseDvdSourcePath_Click);
         this.buttonBrowseDvdSourcePath.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonBrowseDvdSourcePath_MouseDown);
         this.buttonBrowseDvdSourcePath.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonBrowseDvdSourcePath_MouseUp);
         // 
         // buttonCloseDvdSourcePath
         // 
         this.buttonCloseDvdSourcePath.Location = new System.Drawing.Point(394, 15);
         this.buttonCloseDvdSourcePath.Name = "buttonCloseDvdSourcePath";
         this.buttonCloseDvdSourcePath.Size = new System.Drawing.Size(24, 24);
         this.buttonCloseDvdSourcePath.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
         this.buttonCloseDvdSourcePath.TabIndex = 10;
         this.buttonCloseDvdSourcePath.TabStop = false;
         this.toolTip1.SetToolTip(this.buttonCloseDvdSourcePath, "Close DVD");
         this.buttonCloseDvdSourcePath.Visible = false;
         this.buttonCloseDvdSourcePath.Click += new System.EventHandler(this.buttonCloseDvdSourcePath_Click);
         this.buttonCloseDvdSourcePath.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonCloseDvdSourcePath_MouseDown);
         this.buttonCloseDvdSourcePath.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonCloseDvdSourcePath_MouseUp);
         // 
         // groupBoxDestination
         // 
         this.groupBoxDestination.Controls.Add(this.buttonBrowseDvdOutputPath);
         this.groupBoxDestination.Controls.Add(this.textBoxDemuxerOutputPath);
         this.groupBoxDestination.Location = new System.Drawing.Point(12, 288);
         this.groupBoxDestination.Name = "groupBoxDestination";
         this.groupBoxDestination.Size = new System.Drawing.Size(436, 54);
         this.groupBoxDestination.TabIndex = 0;
         this.groupBoxDestination.TabStop = false;
         this.groupBoxDestination.Text = "Destination";
         // 
         // buttonBrowseDvdOutputPath
         // 
         this.buttonBrowseDvdOutputPath.ErrorImage = null;
         this.buttonBrowseDvdOutputPath.Location = new System.Drawing.Point(394, 16);
         this.buttonBrowseDvdOutputPath.Name = "buttonBrowseDvdOutputPath";
         this.buttonBrowseDvdOutputPath.Size = new System.Drawing.Size(24, 24);
         this.buttonBrowseDvdOutputPath.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
         this.buttonBrowseDvdOutputPath.TabIndex = 4;
         this.buttonBrowseDvdOutputPath.TabStop = false;
         this.toolTip1.SetToolTip(this.buttonBrowseDvdOutputPath, "Browse");
         this.buttonBrowseDvdOutputPath.Click += new System.EventHandler(this.buttonBrowseDvdOutputPath_Click);
         this.buttonBrowseDvdOutputPath.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonBrowseDvdOutputPath_MouseDown);
         this.buttonBrowseDvdOutputPath.MouseUp += new System.Windows.Forms.MouseEventHandler(this.buttonBrowseDvdOutputPath_MouseUp);
         // 
         // buttonDemux
         // 
         this.buttonDemux.Enabled = false;
         this.buttonDemux.Location = new System.Drawing.Point(141, 358);
         this.buttonDemux.Name = "buttonDemux";
         this.buttonDemux.Size = new System.Drawing.Size(75, 23);
         this.buttonDemux.TabIndex = 4;
         this.buttonDemux.Text = "Demux";
         this.buttonDemux.UseVisualStyleBackColor = true;
         this.buttonDemux.Click += new System.EventHandler(this.buttonDemux_Click);
         // 
         // DemuxDvdDialog
         // 
         this.AcceptButton = this.buttonClose;
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(461, 390);
         this.Controls.Add(this.groupBoxDvd);
         this.Controls.Add(this.groupBoxDestination);
         this.Controls.Add(this.buttonClose);
         this.Controls.Add(this.buttonDemux);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "DemuxDvdDialog";
         this.ShowInTaskbar = false;
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "DVD Swarm - DVD Demuxer";
         this.contextMenuStripTitleSets.ResumeLayout(false);
         this.groupBoxDvd.ResumeLayout(false);
         this.groupBoxDvd.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.pictureBoxChapters)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.buttonBrowseDvdSourcePath)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.buttonCloseDvdSourcePath)).EndInit();
         this.groupBoxDestination.ResumeLayout(false);
         this.groupBoxDestination.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.buttonBrowseDvdOutputPath)).EndInit();
         this.ResumeLayout(false);

      }
      #endregion

      #region Private Fields...

      /// <summary>
      /// Set once in the constructor and never null after it returns.
      /// </summary>
      private ConfigurationInfo _config = null;
      /// <summary>
      /// Empty until set by the property or the output browse dialog; UpdateMenus needs it
      /// non-empty to enable Demux.
      /// </summary>
      private string _dvdDemuxerOutputPath = String.Empty;
      /// <summary>
      /// Null while no DVD is open; replaced on each successful source browse and closed by the
      /// close button.
      /// </summary>
      private IfoReader _dvd = null;
      /// <summary>
      /// Ends with a backslash and names the folder that holds VIDEO_TS.IFO; it also seeds the next
      /// source browse dialog.
      /// </summary>
      private string _dvdSourcePath = String.Empty;
      /// <summary>
      /// -1 means no chain is selected; otherwise a zero-based position in the selected title set's
      /// ProgramChains and in its tree node's children.
      /// </summary>
      private int _selectedProgramChainIndex = -1;
      /// <summary>
      /// -1 means no selection; otherwise a zero-based position in TitleSets and in the tree's
      /// top-level nodes.
      /// </summary>
      private int _selectedTitleSetIndex = -1;

      #endregion

      #region Private Controls...

      /// <summary>
      /// Checkbox tree of title sets, chains and streams whose node Tags index into _dvd.
      /// </summary>
      private TreeView treeViewTitleSets;
      private Button buttonClose;
      private TextBox textBoxDemuxerOutputPath;
      private TextBox textBoxDvdSourcePath;
      private GroupBox groupBoxDvd;
      private GroupBox groupBoxDestination;
      /// <summary>
      /// A picture box used as a button, with its released and pressed images swapped by the mouse
      /// handlers.
      /// </summary>
      private PictureBox buttonBrowseDvdSourcePath;
      private PictureBox buttonBrowseDvdOutputPath;
      private Label labelDvdRegions;
      private Button buttonDemux;
      private Label labelTitleSetDetails;
      private ContextMenuStrip contextMenuStripTitleSets;
      private ToolStripMenuItem contextMenuItemTitleSetsExpandAll;
      private ToolStripMenuItem contextMenuItemTitleSetsCollapseAll;
      private ToolStripSeparator contextMenuItemTitleSetsDivider1;
      private ToolStripMenuItem contextMenuItemTitleSetsSelectAll;
      private ToolStripMenuItem contextMenuItemTitleSetsSelecNone;
      /// <summary>
      /// Holds the 24-pixel button images in released/pressed pairs.
      /// </summary>
      private ImageList imageList1;
      private PictureBox pictureBoxChapters;
      private ToolTip toolTip1;
      /// <summary>
      /// Holds the 16-pixel tree node icons and the chapters icon pair.
      /// </summary>
      private ImageList imageList2;
      private ToolStripSeparator contextMenuItemTitleSetsDivider2;
      private ToolStripMenuItem contextMenuItemTitleSetsUncheckSubtitles;
      /// <summary>
      /// Shares its location with the browse button and is visible only while a DVD is open.
      /// </summary>
      private PictureBox buttonCloseDvdSourcePath;
      private ToolStripMenuItem contextMenuItemTitleSetsExpandTitles;
      private ToolStripMenuItem contextMenuItemTitleSetsUncheckNonEnglishAudioTracks;

      #endregion
   }
}
