/*
 * Builds a multi-section job report into a C1PrintDocument from data loaded out of the current
 * job. InitializeRender creates or reuses a single Renderer, reloads every job collection into
 * CurrentJob, and attaches each row to the report item whose ID matches the row's item field.
 * GenerateReport must come after it, because it dereferences that instance. Generate clears the
 * document and appends sections in a fixed order, each switched on by a checkbox on the
 * MainMenuExp, with a template page rendered before most of them. A running page estimate in
 * _curRepPgNumber picks the first-page or default-page templates and heights, and other code
 * shares it through IncrementRepCurrentPageNumber and the static page properties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorraLor.FpReport.DataSources;
using C1.Win.C1Report;
using C1.C1Preview;
using DorraLor.FpReport.Util;
using DorraLor.Core.FPPro;
using DorraLor.FPPro.Dlj;
using DorraLor.FpReport.Reports;
using DorraLor.FPPro.Texts;
using DorraLor.FpReport.Wpf;
using DorraLor.FpReport.Wpf.CC;

namespace DorraLor.FpReport
{
    /// <summary>
    /// Keeps one static instance, and every public member is static and works on it, so the page
    /// counter, item list, document and menu carry over from one report to the next until replaced.
    /// </summary>
    public class Renderer
    {
        /// <summary>
        /// Only the first InitializeRender call creates this; GenerateReport,
        /// IncrementRepCurrentPageNumber and the two page properties dereference it, so calling any
        /// of them before that throws a NullReferenceException.
        /// </summary>
        static Renderer _renderer;
        C1PrintDocument  _doc;
        DljReader _dljReader;
        /// <summary>
        /// Estimated number of report pages so far. Zero means no page has been counted yet, which
        /// selects the first-page template and the first-page body height; DefaultSettings resets
        /// it to 0, and RenderCompactedItemsList may overwrite it.
        /// </summary>
        int _curRepPgNumber;
        /// <summary>
        /// Holds the first-page body height after DefaultSettings, and switches to the default-page
        /// height when IncrementRepCurrentPageNumber moves the counter to 1.
        /// </summary>
        int _currentPageBodyHeight;
        /// <summary>
        /// Static mirror of _doc, so that static members and Template.Default can reach the
        /// document without the instance.
        /// </summary>
        public static C1PrintDocument C1PrintDocument {get; private set;}


        /// <summary>
        /// The item list is read here on creation. Every later InitializeRender call reads it again
        /// before attaching its job rows.
        /// </summary>
        private Renderer(C1PrintDocument  doc, MainMenuExp mainMenuExp)
        {
            _doc = doc;
            C1PrintDocument = _doc;
            CurrentMainMenuConfig = _mainMenuExp = mainMenuExp;
            // Opens the reader from CurrentJob.FullDljName, so the current job's paths must be set
            // before the first InitializeRender.
            _dljReader = new DljReader(CurrentJob.FullDljName);

            _items = CurrentJob.Details.GetJobItems();
       }

        /// <summary>
        /// Runs at the start of every Generate so that a second report does not append to the first
        /// one's content or continue its page count.
        /// </summary>
        void DefaultSettings()
        {
            _doc.Clear();
            _doc.DefaultUnit = UnitTypeEnum.Document;
            _doc.ResolvedUnit = UnitTypeEnum.Document;
            _doc.UseGdiPlusTextRendering = true;
            _curRepPgNumber = 0;

            // Goes through the static _renderer and C1PrintDocument rather than this and _doc;
            // they are the same objects because the constructor assigns both and only one instance
            // is ever created.
            _renderer._currentPageBodyHeight = Template.Default(C1PrintDocument).BodyHeightFirstPage;

        }

        List<JobItemInfo> _items;
        MainMenuExp _mainMenuExp;

        /// <summary>
        /// Appends each enabled section in the order written below, then reflows once. Each gate
        /// reads IsChecked.Value, which throws InvalidOperationException if a checkbox is in its
        /// null (indeterminate) state.
        /// </summary>
        private void Generate()
        {
            DefaultSettings();
            // Records pages as EMF-only metafiles, without EMF+ records.
            _doc.EmfType = System.Drawing.Imaging.EmfType.EmfOnly;

            //RENDER FIRST PAGE
            Template.Default(_doc).RenderFisrtPage();

			// The compacted list's constructor sets _curRepPgNumber through its out parameter,
			// replacing the zero left by DefaultSettings; the drawing loop below reads that value
			// to choose its page template.
			if (_mainMenuExp.chkLstVoci.IsChecked.Value)
			{
				RenderCompactedItemsList renderCompItemsLst = new RenderCompactedItemsList(_doc, _items, out _curRepPgNumber);
				_doc.Body.Children.Add(renderCompItemsLst);
			}
		
					
                //RENDERING ITEMS DETAILS PAGES
				if (_mainMenuExp.DISEGNI_STRUTTURE.IsChecked.Value)
				{
	                int currentItemNumber = 1;
	                foreach (JobItemInfo currItemInfo in _items)
	                {
	                    // An item gets the first-page template only while no page has been
	                    // counted; once the first item raises the counter, the rest use the
	                    // default page. Both branches add the footer.
	                    if (_curRepPgNumber == 0)
	                    {
	                        Template.Default(_doc).RenderFisrtPage();
	                        Template.Default(_doc).RenderFooter();
	                    } else
	                    {
	                        Template.Default(_doc).RenderDefaultPage();
	                        Template.Default(_doc).RenderFooter();
	                    }

	                {
						//RENDER ITEM DETAILS PAGE
						if (_mainMenuExp.DISEGNI_STRUTT_SEZIONE.IsChecked.Value)
						{
		                    // With DISEGNI_STRUTT_SEZIONE checked, the item is drawn with its
		                    // sections; otherwise RenderStyle draws it alone. Both follow the same
		                    // page estimate.
		                    RenderStyleAndSectionsList render = new RenderStyleAndSectionsList(_doc, currItemInfo, currentItemNumber, _items.Count());
		                    _doc.Body.Children.Add(render);
							
							_curRepPgNumber ++;
		                    // Page estimate used by every section: measure at width 190 with
		                    // automatic height, compare with the body height of page 1 or of later
		                    // pages, and count one extra page if it is taller. Example: counter 0
		                    // becomes 1; a height of 300 against a first-page body of 250 makes
		                    // the counter 2 and moves currentItemNumber from 1 to 3, while a
		                    // height of 200 leaves counter 1 and currentItemNumber 2. At most one
		                    // extra page is counted, however tall the content.
		                    C1.C1Preview.SizeD sz = render.CalcSize((C1.C1Preview.Unit)190, C1.C1Preview.Unit.Auto);
							if( _curRepPgNumber == 1)
							{
			                    if (Template.Default(_doc).BodyHeightFirstPage < sz.Height)
			                    {
			                        _curRepPgNumber++;
			                        currentItemNumber++;
			                    }
							}
							else
							{
			                    if (Template.Default(_doc).BodyHeightDefaultPage < sz.Height)
			                    {
			                        _curRepPgNumber++;
			                        currentItemNumber++;
			                    }
							}
							currentItemNumber ++;
			             }
						else
						{
						
		                    RenderStyle render = new RenderStyle(_doc, currItemInfo, currentItemNumber, _items.Count());
		                    _doc.Body.Children.Add(render);
							
							_curRepPgNumber ++;
		                    C1.C1Preview.SizeD sz = render.CalcSize((C1.C1Preview.Unit)190, C1.C1Preview.Unit.Auto);
							if( _curRepPgNumber == 1)
							{
			                    if (Template.Default(_doc).BodyHeightFirstPage < sz.Height)
			                    {
			                        _curRepPgNumber++;
			                        currentItemNumber++;
			                    }
							}
							else
							{
			                    if (Template.Default(_doc).BodyHeightDefaultPage < sz.Height)
			                    {
			                        _curRepPgNumber++;
			                        currentItemNumber++;
			                    }
							}
							currentItemNumber ++;
						}
                	}
                }
			}
			//RENDER ASSEMBLY
			if (_mainMenuExp.chkAssemblyList.IsChecked.Value == true)
			{
				// Assembly, like each later section, starts on a default page and restarts its own
				// currentItemNumber at 1, while the page counter continues from the sections
				// before it.
				Template.Default(_doc).RenderDefaultPage();
				int currentItemNumber = 1;
				foreach (JobItemInfo currItemInfo in _items)
				{
					RenderAssembly render = new RenderAssembly(_doc, currItemInfo, currentItemNumber, _items.Count());
					_doc.Body.Children.Add(render);
					
					_curRepPgNumber ++;
					C1.C1Preview.SizeD sz = render.CalcSize((C1.C1Preview.Unit)190, C1.C1Preview.Unit.Auto);
					if( _curRepPgNumber == 1)
					{
						if (Template.Default(_doc).BodyHeightFirstPage < sz.Height)
						{
							_curRepPgNumber++;
							currentItemNumber++;
						}
					}
					else
					{
						if (Template.Default(_doc).BodyHeightDefaultPage < sz.Height)
						{
							_curRepPgNumber++;
							currentItemNumber++;
						}
					}
					currentItemNumber ++;
				}
			}

			if (_mainMenuExp.chkSectionLst.IsChecked.Value)
			{
				Template.Default(_doc).RenderDefaultPage();
				int currentItemNumber = 1;
				foreach (JobItemInfo currItemInfo in _items)
				{
					// Counts the item's section files in the job's DXF folder by name. With ID 7
					// the patterns are "_007_SECT*_H*.PRN" and "_007_SECT*_V*.PRN"; D3 pads to
					// three digits, and larger IDs keep all their digits. GetFiles throws if the
					// folder does not exist.
					DirectoryInfo dirTest = new DirectoryInfo(CurrentJob.FullDxfPath);
					string filepattern = "";
					filepattern = "_" + string.Format("{0:D3}", currItemInfo.ID) + "_SECT*_H*.PRN";
					double currentH = dirTest.GetFiles(filepattern).Count();        
					filepattern = "_" + string.Format("{0:D3}", currItemInfo.ID) + "_SECT*_V*.PRN";
					double currentV = dirTest.GetFiles(filepattern).Count();        

					
					// Per-page quantity taken from the TxTQtaForPage text; Convert.ToInt32 throws
					// FormatException when the text is not an integer.
					int conta = (Convert.ToInt32(_mainMenuExp.TxTQtaForPage.Text));
					double divisore = (currentH + currentV) / conta;
					
					int quanteVolte = 0;
					// quanteVolte is the number of section pages, the ceiling of total files over
					// the per-page quantity. 8 files at 4 per page gives 2.0 and 2 pages; 8 at 3
					// gives 2.67 and 3 pages; exactly 1.0 gives 1; 0.4 matches neither branch and
					// stays 0.
					if (divisore % 1 == 0 && divisore >= 1)
					{
						quanteVolte = (int) divisore;
					}
					else if (divisore > 1)
					{
						quanteVolte = (int) divisore + 1;
					}
					
					// When there are fewer files than fit on one page, they all go on a single
					// page and conta shrinks to the file count: 2 files at 5 per page give conta 2
					// and one page. With no files, quanteVolte stays 0 and the item gets no
					// section page.
					if (currentH + currentV > 0 && quanteVolte == 0)
					{
						conta = (int) (currentH + currentV);
						quanteVolte = 1;
					}	

					

					// Passed to each RenderSectionsList and advanced by the per-page text value
					// after each call, so with 3 per page the calls receive 1, 4 and 7.
					int wrnInt = 1;


					for (int j = 1; j<=quanteVolte; j++)
					{
						RenderSectionsList render = new RenderSectionsList(_doc, currItemInfo, currentItemNumber, _items.Count(), conta, dirTest, wrnInt);
						wrnInt = wrnInt + Convert.ToInt32(_mainMenuExp.TxTQtaForPage.Text);
						_doc.Body.Children.Add(render);
						
						_curRepPgNumber ++;

						C1.C1Preview.SizeD sz = render.CalcSize((C1.C1Preview.Unit)190, C1.C1Preview.Unit.Auto);
						if( _curRepPgNumber == 1)
						{
							if (Template.Default(_doc).BodyHeightFirstPage < sz.Height)
							{
								_curRepPgNumber++;
								currentItemNumber++;
							}
						}
						else
						{
							if (Template.Default(_doc).BodyHeightDefaultPage < sz.Height)
							{
								_curRepPgNumber++;
								currentItemNumber++;
							}
						}
						currentItemNumber ++;						

					}
				}
			}
			
			if (_mainMenuExp.chkBarrotillosList.IsChecked.Value)
			{
				Template.Default(_doc).RenderDefaultPage();
				int currentItemNumber = 1;
				foreach (JobItemInfo currItemInfo in _items)
				{
					// Only items whose Barrotillo equals 1 get a RenderGeorgian block; the others
					// neither count a page nor advance currentItemNumber.
					if (currItemInfo.Barrotillo == 1)
					{
						RenderGeorgian render = new RenderGeorgian(_doc, currItemInfo, currentItemNumber, _items.Count());
						_doc.Body.Children.Add(render);
						
						_curRepPgNumber ++;
						C1.C1Preview.SizeD sz = render.CalcSize((C1.C1Preview.Unit)190, C1.C1Preview.Unit.Auto);
						if( _curRepPgNumber == 1)
						{
							if (Template.Default(_doc).BodyHeightFirstPage < sz.Height)
							{
								_curRepPgNumber++;
								currentItemNumber++;
							}
						}
						else
						{
							if (Template.Default(_doc).BodyHeightDefaultPage < sz.Height)
							{
								_curRepPgNumber++;
								currentItemNumber++;
							}
						}
						currentItemNumber ++;
					}
				}
			}
			
			if (_mainMenuExp.chkManufacturingLst.IsChecked.Value)
			{
				
				Template.Default(_doc).RenderDefaultPage();
				int currentItemNumber = 1;
				foreach (JobItemInfo currItemInfo in _items)
				{
					RenderManufacturingList renderManufList = new RenderManufacturingList(_doc, currItemInfo, currentItemNumber, _items.Count());
					_doc.Body.Children.Add(renderManufList);
					
					_curRepPgNumber ++;
					C1.C1Preview.SizeD sz = renderManufList.CalcSize((C1.C1Preview.Unit)190, C1.C1Preview.Unit.Auto);
					if( _curRepPgNumber == 1)
					{
						if (Template.Default(_doc).BodyHeightFirstPage < sz.Height)
						{
							_curRepPgNumber++;
							currentItemNumber++;
						}
					}
					else
					{
						if (Template.Default(_doc).BodyHeightDefaultPage < sz.Height)
						{
							_curRepPgNumber++;
							currentItemNumber++;
						}
					}
					currentItemNumber ++;
				}
			}				
			
			// Runs only when the job has list rows, and opens with the first-page template if no
			// page has been counted so far.
			if (_mainMenuExp.chkUnOptCuttingList.IsChecked.Value &&  CurrentJob.LstItems.Count > 0)
			{
				if (_curRepPgNumber == 0)
					Template.Default(_doc).RenderFisrtPage();
				else
					Template.Default(_doc).RenderDefaultPage();

				if (_mainMenuExp.chkSeparateFromItemLst.IsChecked.Value)
				{
					// One list is reused for every item and holds only the current item, so each
					// RenderUnOptCuttingList receives a single item.
					List<JobItemInfo> currentItem = new List<JobItemInfo>();
					foreach (JobItemInfo currItemInfo in _items)
					{
						currentItem.Clear();
						currentItem.Add(currItemInfo);
						// This renderer is only constructed with _doc; this method neither adds it
						// to Body nor counts a page for it. The same holds for every renderer
						// below that is built without a following Body.Children.Add.
						RenderUnOptCuttingList renderUnOptCuttingList = new RenderUnOptCuttingList(_doc, currentItem, _mainMenuExp);
					}
				}
				else
				{
					RenderUnOptCuttingList renderUnOptCuttingList = new RenderUnOptCuttingList(_doc, _items, _mainMenuExp);
				}
					
			}
						
			if (_mainMenuExp.chkGlassLst.IsChecked.Value)
			{
				// Shared by both glass branches; only the per-item path and the per-class path
				// advance it.
				int currentItemNumber = 1 ;

				if (_mainMenuExp.chkSeparateFromItemGlass.IsChecked.Value)
				{
					foreach (JobItemInfo currItemInfo in _items)
					{
						// Per-item mode skips items without glasses, and each item with glasses
						// gets its own default page.
						if (currItemInfo.Glasses.Count > 0)
						{
							Template.Default(_doc).RenderDefaultPage();
							RenderStyleGlass render = new RenderStyleGlass(_doc, currItemInfo, currentItemNumber, _items.Count(),_mainMenuExp);
							_doc.Body.Children.Add(render);
							
							_curRepPgNumber ++;
							C1.C1Preview.SizeD sz = render.CalcSize((C1.C1Preview.Unit)190, C1.C1Preview.Unit.Auto);
							if( _curRepPgNumber == 1)
							{
								if (Template.Default(_doc).BodyHeightFirstPage < sz.Height)
								{
									_curRepPgNumber++;
									currentItemNumber++;
								}
							}
							else
							{
								if (Template.Default(_doc).BodyHeightDefaultPage < sz.Height)
								{
									_curRepPgNumber++;
									currentItemNumber++;
								}
							}
							currentItemNumber ++;
						}
					}
				}
				else
				{
					if (CurrentJob.GlsItems.Count > 0 )
					{						
						// Unchecked, one list covers all glass with an empty class string;
						// checked, each distinct classType gets its own default page and list.
						if (!_mainMenuExp.chkPrintGlsDivByClass.IsChecked.Value)
						{
							Template.Default(_doc).RenderDefaultPage();
							RenderGlassList renderGlassList = new RenderGlassList(_doc, _items, _mainMenuExp,"");
						}
						else
						{
							// OGNI CLASSE VA SU PAGINA DIVERSA
							var glsClass = CurrentJob.GlsItems.GroupBy(FPProGlsItemData => FPProGlsItemData.classType);
							// GroupBy keeps classes in the order they first appear in GlsItems,
							// and cla.First().classType equals the group key.
							foreach (var cla in glsClass)
							{
								Template.Default(_doc).RenderDefaultPage();
								RenderGlassList renderGlassList = new RenderGlassList(_doc, _items, _mainMenuExp,cla.First().classType);
								_doc.Body.Children.Add(renderGlassList);

								_curRepPgNumber ++;
								C1.C1Preview.SizeD sz = renderGlassList.CalcSize((C1.C1Preview.Unit)190, C1.C1Preview.Unit.Auto);
								if( _curRepPgNumber == 1)
								{
									if (Template.Default(_doc).BodyHeightFirstPage < sz.Height)
									{
										_curRepPgNumber++;
										currentItemNumber++;
									}
								}
								else
								{
									if (Template.Default(_doc).BodyHeightDefaultPage < sz.Height)
									{
										_curRepPgNumber++;
										currentItemNumber++;
									}
								}
								currentItemNumber ++;
							}
						}
					}
				}
			}
				

			if (_mainMenuExp.chkPanLst.IsChecked.Value)
			{
				int currentItemNumber = 1 ;

				// Panels follow the same three modes as glass: one list per item that has panels,
				// one combined list, or one list per classType of PanItems.
				if (_mainMenuExp.chkSeparateFromItemPan.IsChecked.Value)
				{
					foreach (JobItemInfo currItemInfo in _items)
					{
						if (currItemInfo.Panels.Count > 0)
						{
							Template.Default(_doc).RenderDefaultPage();
							RenderStylePan render = new RenderStylePan(_doc, currItemInfo, currentItemNumber, _items.Count(),_mainMenuExp);
							_doc.Body.Children.Add(render);
							
							_curRepPgNumber ++;
							C1.C1Preview.SizeD sz = render.CalcSize((C1.C1Preview.Unit)190, C1.C1Preview.Unit.Auto);
							if( _curRepPgNumber == 1)
							{
								if (Template.Default(_doc).BodyHeightFirstPage < sz.Height)
								{
									_curRepPgNumber++;
									currentItemNumber++;
								}
							}
							else
							{
								if (Template.Default(_doc).BodyHeightDefaultPage < sz.Height)
								{
									_curRepPgNumber++;
									currentItemNumber++;
								}
							}
							currentItemNumber ++;
						}
					}
				}
				else
				{
					if (CurrentJob.PanItems.Count > 0 )
					{
						if (!_mainMenuExp.chkPrintPanDivByClass.IsChecked.Value)
						{
							Template.Default(_doc).RenderDefaultPage();
							RenderPanList renderPanList = new RenderPanList(_doc, _items, _mainMenuExp,"");
						}
						else
						{
							// OGNI CLASSE VA SU PAGINA DIVERSA
							var panClass = CurrentJob.PanItems.GroupBy(FPProPanItemData => FPProPanItemData.classType);
							foreach (var cla in panClass)
							{
								Template.Default(_doc).RenderDefaultPage();
								RenderPanList renderPanList = new RenderPanList(_doc, _items, _mainMenuExp,cla.First().classType);
								_doc.Body.Children.Add(renderPanList);

								_curRepPgNumber ++;
								C1.C1Preview.SizeD sz = renderPanList.CalcSize((C1.C1Preview.Unit)190, C1.C1Preview.Unit.Auto);
								if( _curRepPgNumber == 1)
								{
									if (Template.Default(_doc).BodyHeightFirstPage < sz.Height)
									{
										_curRepPgNumber++;
										currentItemNumber++;
									}
								}
								else
								{
									if (Template.Default(_doc).BodyHeightDefaultPage < sz.Height)
									{
										_curRepPgNumber++;
										currentItemNumber++;
									}
								}
								currentItemNumber ++;
							}
							
						}
					}
				}
			}
			
			if (_mainMenuExp.chkFittingsLst.IsChecked.Value)
			{
				if (_mainMenuExp.chkFitSeparateFromItemLst.IsChecked.Value)
				{
					List<JobItemInfo> currentItem = new List<JobItemInfo>();
					foreach (JobItemInfo currItemInfo in _items)
					{
						currentItem.Clear();
						currentItem.Add(currItemInfo);
						
						// After Clear and Add, the list always holds exactly one item at this
						// check, so every item gets a default page and a fittings list whether or
						// not it has fittings.
						if (currentItem.Count()>0)
						{
							Template.Default(_doc).RenderDefaultPage();
							RenderFittingsList renderFittingsList = new RenderFittingsList(_doc, currentItem, _mainMenuExp);
						}
					}
				}
				else
				{
					// Combined mode runs only if the job has fitting rows.
					if (CurrentJob.FitItems.Count > 0 )
					{
						Template.Default(_doc).RenderDefaultPage();
						RenderFittingsList renderFittingsList = new RenderFittingsList(_doc, _items, _mainMenuExp);
					}
				}
			}	
	
			if (_mainMenuExp.chkOptRes.IsChecked.Value)
			{
				// Results are printed by class or as one set, and only when the job has
				// optimisation rows.
				if (CurrentJob.OptItems.Count > 0) 
				{
					Template.Default(_doc).RenderDefaultPage();
					if (_mainMenuExp.chkPrintProfilesByClassOpt.IsChecked.Value)
					{
						RenderOptResultsByClass renderOptResults = new RenderOptResultsByClass(_doc, _items, _mainMenuExp);
					}
					else
					{
						RenderOptResults renderOptResults = new RenderOptResults(_doc, _items, _mainMenuExp);
					}
				}
			}
			

			if (_mainMenuExp.chkOptCuttingList.IsChecked.Value &&  CurrentJob.OptItems.Count > 0)
			{
				// Opens on the first-page template when no page has been counted yet, as the
				// unoptimised list does.
				if (_curRepPgNumber == 0)
					Template.Default(_doc).RenderFisrtPage();
				else
					Template.Default(_doc).RenderDefaultPage();

				if (_mainMenuExp.chkOptCuttingList.IsChecked.Value)
				{
					// With chkOptText unchecked, the _New text renderers are chosen; with it
					// checked, RenderOptCuttingList or its Class form is chosen. In both cases
					// chkPrintProfilesByClassOpt selects the by-class variant.
					if (!_mainMenuExp.chkOptText.IsChecked.Value)
					{
						if (_mainMenuExp.chkPrintProfilesByClassOpt.IsChecked.Value)
						{
							RenderOptCuttingListClassText_New renderOptCuttingListText = new RenderOptCuttingListClassText_New(_doc, _items, _mainMenuExp);														
						}
						else
						{
							RenderOptCuttingListText_New renderOptCuttingListText = new RenderOptCuttingListText_New(_doc, _items, _mainMenuExp);														

						}
					}
					else
					{
						if (_mainMenuExp.chkPrintProfilesByClassOpt.IsChecked.Value)
						{
							RenderOptCuttingListClass renderOptCuttingList = new RenderOptCuttingListClass(_doc, _items, _mainMenuExp);							
						}
						else
						{
							RenderOptCuttingList renderOptCuttingList = new RenderOptCuttingList(_doc, _items, _mainMenuExp);
						}

					}
				}
			}
			
			if (_mainMenuExp.chkListArcs.IsChecked.Value)
			{
				if (_mainMenuExp.chkArcSeparateFromItemLst.IsChecked.Value)
				{
					List<JobItemInfo> currentItem = new List<JobItemInfo>();
					foreach (JobItemInfo currItemInfo in _items)
					{
						currentItem.Clear();
						currentItem.Add(currItemInfo);
						
						// Per-item arc lists are made only for items that own arc rows; these
						// renderers are added to Body, but no page is counted for them.
						if (currItemInfo.ListLsaItemData.Count > 0)
						{
							Template.Default(_doc).RenderDefaultPage();
							RenderUnOptArcsCuttingList renderUnOptArcsCuttingList = new RenderUnOptArcsCuttingList(_doc, currentItem, _mainMenuExp);
							_doc.Body.Children.Add(renderUnOptArcsCuttingList);
						}
					}
				}
				else
				{
					if (CurrentJob.LsaItems.Count > 0 )
					{
						Template.Default(_doc).RenderDefaultPage();
						RenderUnOptArcsCuttingList renderUnOptArcsCuttingList = new RenderUnOptArcsCuttingList(_doc, _items, _mainMenuExp);
						_doc.Body.Children.Add(renderUnOptArcsCuttingList);

					}

				}
			}

			// Runs only with optimisation rows; machinings need machining rows, and the last two
			// sections depend on their checkboxes alone.
			if (_mainMenuExp.chkMenuDistintaComposti.IsChecked.Value &&  CurrentJob.OptItems.Count > 0)
			{
				Template.Default(_doc).RenderDefaultPage();
				RenderOptComposti renderOptComposti = new RenderOptComposti(_doc, _items, _mainMenuExp);
			}
			
			
			if (_mainMenuExp.chkMachiningsLst.IsChecked.Value && CurrentJob.LstMacItems.Count > 0)
			{
				Template.Default(_doc).RenderDefaultPage();
				RenderMachiningsList renderMachiningsList = new RenderMachiningsList(_doc, _items, _mainMenuExp);
			}
			
			if (_mainMenuExp.chkMenuCheckListInstallazione.IsChecked.Value)
			{
				Template.Default(_doc).RenderDefaultPage();
				RenderCheckListInstallazione renderCheckListInstallazione = new RenderCheckListInstallazione(_doc, _items, _mainMenuExp);
			}
			
			if (_mainMenuExp.chkMenuReportFinestreMisure.IsChecked.Value)
			{
				Template.Default(_doc).RenderDefaultPage();
				RenderReportFinestreMisure renderReportFinestreMisure = new RenderReportFinestreMisure(_doc, _items, _mainMenuExp);
			}
									

				// Reflows once, after every section has been added, so the layout reflects all
				// content.
				_doc.Reflow();

		}
		
		/// <summary>
		/// Set by the constructor on the first InitializeRender only; later calls here leave it
		/// unchanged.
		/// </summary>
		public static MainMenuExp CurrentMainMenuConfig  {get; internal set;}
		
		/// <summary>
		/// Loads job data and binds it to the report items, and must run before GenerateReport. The
		/// first call builds the Renderer with doc and mainMenuExp; later calls only re-read the
		/// item list and keep the document and menu from the first call.
		/// </summary>
		public static void InitializeRender(C1PrintDocument doc, MainMenuExp mainMenuExp)
        {
            if (_renderer == null)
            {
                _renderer = new Renderer(doc, mainMenuExp);
            }
            else
            {
                _renderer._items = CurrentJob.Details.GetJobItems();
            }
			
			// RESETTA DATI JOB CORRENTE
			CurrentJob.ResetJob();
            // Runs after ResetJob has cleared the previous job's data and before the FPProData
            // getters below fill CurrentJob again.
            FPProFileReader.OpenMBM(CurrentJob.JobName,
                                                CurrentJob.FullTempPathBitmap);
	        
			// RECUPERA I DATA DAL JOB IN TEMP 
			CurrentJob.JobState 		= FPProData.GetJobState();
	       	CurrentJob.LstItems 		= FPProData.GetLstItemData();
	        CurrentJob.LsaItems 		= FPProData.GetLsaItemData();
	        CurrentJob.OptItems 		= FPProData.GetOptItemData();
			CurrentJob.HeadOptItems 	= FPProData.GetOptHeadItemData();
			CurrentJob.HeadOpaItems 	= FPProData.GetOpaHeadItemData();
	        CurrentJob.FitItems 		= FPProData.GetFitItemData();
	        CurrentJob.GlsItems 		= FPProData.GetGlsItemData();
	        CurrentJob.PanItems 		= FPProData.GetPanItemData();
	        CurrentJob.LstMacItems 		= FPProData.GetMacItemData();
	        CurrentJob.LstVarItems 		= FPProData.GetVarItemData();
			CurrentJob.NumCyclesOpt 	= FPProData.GetCyclesOptJob();
			CurrentJob.JobIsOrder = 0;
			// The job counts as an order only when the first list row has a non-empty barCode; a
			// null or empty LstItems leaves JobIsOrder at 0.
			if (CurrentJob.LstItems != null && CurrentJob.LstItems.Count > 0 && CurrentJob.LstItems.First().barCode != "")
			{
				CurrentJob.JobIsOrder = 1;
			}
	        
			// ASSEGNA I DATI ALLA LISTA DEGLI ITEMS DEL REPORT
			foreach (JobItemInfo ii in _renderer._items)
			{
                        // Every collection is scanned in full for each item, and every row whose
                        // item equals the item's ID is appended, so the cost grows with items
                        // times rows, and rows whose ID matches no item are attached to none.
                        foreach (FPProLstItemData row in CurrentJob.LstItems)
                        {
                            if (ii.ID == row.item)
                            {
                                ii.AddLst(row);
                            }
                        }

                        foreach (FPProLsaItemData row in CurrentJob.LsaItems)
                        {
                            if (ii.ID == row.item)
                            {
                                ii.AddLsaItemData(row);
                            }
                        }

                        foreach (FPProFitItemData row in CurrentJob.FitItems)
                        {
                            if (ii.ID == row.item)
                            {
                                ii.AddFitting(row);
                            }
                        }

                        foreach (FPProOptItemData row in CurrentJob.OptItems)
                        {
                            if (ii.ID == row.item)
                            {
                                ii.AddOpt(row);
                            }
                }

                        foreach (FPProGlsItemData row in CurrentJob.GlsItems)
                        {
                            if (ii.ID == row.item)
                            {
                                ii.AddGlass(row);
                            }
                        }

                        foreach (FPProPanItemData row in CurrentJob.PanItems)
                        {
                            if (ii.ID == row.item)
                            {
                                ii.AddPanel(row);
                            }
                        }

                        foreach (FPProLstMacItemData row in CurrentJob.LstMacItems)
                        {
                            if (ii.ID == row.item)
                            {
                                ii.AddLstMac(row);
                            }
					}

                        foreach (FPProVarItemData row in CurrentJob.LstVarItems)
                        {
                            if (ii.ID == row.item )
                            {
								ii.AddLstVar(row);
							}
						}
					}
			}
			
        /// <summary>
        /// Ignores its arguments and renders with the document and menu stored by the first
        /// InitializeRender; it throws if InitializeRender has never run.
        /// </summary>
        public static void GenerateReport(C1PrintDocument doc, MainMenuExp mainMenuExp)
        {
            _renderer.Generate();
        }


        /// <summary>
        /// Advances the page counter. On the step from 0 to 1 it also renders a default page and
        /// switches the current body height to the default-page height, so later measurements
        /// compare against that height.
        /// </summary>
        public static void IncrementRepCurrentPageNumber()
        {
            _renderer._curRepPgNumber++;
            if (_renderer._curRepPgNumber == 1)
            {
                Template.Default(C1PrintDocument).RenderDefaultPage();
                _renderer._currentPageBodyHeight = Template.Default(C1PrintDocument).BodyHeightDefaultPage;
            }

        }

        /// <summary>
        /// Returns the stored integer height as a float.
        /// </summary>
        public static float CurrentPageBodyHeight { get { return _renderer._currentPageBodyHeight; } }
        /// <summary>
        /// Page count as estimated so far, including steps made through
        /// IncrementRepCurrentPageNumber and by RenderCompactedItemsList.
        /// </summary>
        public static int CurrentRepPageNumber { get { return _renderer._curRepPgNumber; } }
    }
}
