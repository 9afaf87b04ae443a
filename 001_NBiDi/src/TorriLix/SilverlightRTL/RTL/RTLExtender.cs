/*
 * Reverses the display order of right-to-left text in Silverlight TextBlocks once the extender's
 * base raises BaseLoaded. With no target canvases or text blocks set, it walks the whole
 * RootCanvas tree; otherwise it walks the target canvases and then the target text blocks,
 * skipping excluded ones. Each candidate must have text, not be processed yet, not be named as an
 * animation target, and not carry a non-zero rotation; a failed check throws, or when forced it
 * only logs to Debug. Non-wrapping text is reordered in place through NBidi, while wrapping text
 * is replaced by TextBlocks the paragraph algorithm creates, and both static collections record
 * the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using TorriLix.Silverlight.Framework;
using System.Diagnostics;

namespace TorriLix.SilverlightRTL.RTL
{
    public class RTLExtender: ControlExtenderBase 
    {
        public RTLExtender()
        {
            BaseLoaded += new EventHandler(RTLExtender_Loaded);

        }

        /// <summary>
        /// Static, so shared by every RTLExtender instance: maps each processed source TextBlock to
        /// the TextBlocks that now show its text, which is the block itself for non-wrapping text.
        /// </summary>
        private static Dictionary<TextBlock, List<TextBlock>> _RTLTextBlockForNonRTLTextBlock = new Dictionary<TextBlock, List<TextBlock>>();
        /// <summary>
        /// Static list of blocks already handled, including blocks the wrapping algorithm created,
        /// so a later pass by any instance skips them.
        /// </summary>
        private static List<TextBlock> textBlocksAllreadyRTLed = new List<TextBlock>();

        /// <summary>
        /// Canvases are handled before the text block list, so a block reached both ways is already
        /// recorded when the second pass meets it and is left alone.
        /// </summary>
        void RTLExtender_Loaded(object sender, EventArgs e)
        {
            if (Enabled)
            {
                if (!HasCanvasesOrTextBlocks)
                {
                    SearchEntireXAMLFileForTextBlcoksAndRTLThem();
                }
                else
                {
                    if (HasCanvases)
                    {
                        SearchTargetNonExcludedCanvasesForTextBlocksAndRTLThem();
                    }

                    if (HasTextBlocks)
                    {
                        SearchNonExcludedTargetTextBlocksAndRTLThem();
                    }

                }
            }
        }

        /// <summary>
        /// Whole-tree mode: starts at RootCanvas, descends only through Canvas children, and does
        /// not force, so a failed check throws.
        /// </summary>
        private void SearchEntireXAMLFileForTextBlcoksAndRTLThem()
        {
            List<TextBlock> foundTextBlocks = new List<TextBlock>();
            
            IterateOverCanvasAndFindTextBlocksToRTL(RootCanvas, foundTextBlocks);

            foreach (TextBlock curTextBlock in foundTextBlocks)
            {
                if (!ExcludedTextBlocks.Contains(curTextBlock))
                    ChangeTextBlockToRTL(curTextBlock, false);
            }

        }

        private void SearchNonExcludedTargetTextBlocksAndRTLThem()
        {
            foreach (TextBlock curTextBlock in TargetTextBlocks)
            {
                if (!ExcludedTextBlocks.Contains(curTextBlock))
                    ChangeTextBlockToRTL(curTextBlock, false);
            }

        }

        private void SearchTargetNonExcludedCanvasesForTextBlocksAndRTLThem()
        {
            List<TextBlock> foundTextBlocks = new List<TextBlock>();
            // Nested or repeated target canvases can add one block twice; the second copy is
            // skipped because the first marks it as done.
            foreach (Canvas curCanvas in TargetCanvases)
            {
                if (!ExcludedCanvases.Contains(curCanvas))
                    IterateOverCanvasAndFindTextBlocksToRTL(curCanvas, foundTextBlocks);                   
            }  

            foreach(TextBlock curTextBlock in foundTextBlocks)
            {
                if (!ExcludedTextBlocks.Contains(curTextBlock))
                    ChangeTextBlockToRTL(curTextBlock, false);
            }                           

        }

        public static Dictionary<TextBlock, List<TextBlock>> RTLTextBlockForNonRTLTextBlock
        {
            get { return RTLExtender._RTLTextBlockForNonRTLTextBlock; }
            set { RTLExtender._RTLTextBlockForNonRTLTextBlock = value; }
        }

        private void ChangeTextBlockToRTL(TextBlock textBlockToRTL, bool Force)
        {
            // An empty block returns before it is recorded as done, so it can still be processed
            // later once it has text.
            if (string.IsNullOrEmpty(textBlockToRTL.Text))
                return;

            // && binds tighter than ||, so this reads (not done && no animations && no rotation)
            // || Force. The checks only return true or throw. Example: a block already done with
            // Force true fails the first term, short-circuit skips both checks, and Force still
            // runs DoRTLOnTextBlock again. A new block with Force false and an animation is marked
            // done first, then the throw comes from the animation check.
            if (CheckTextBlockNotAllreadyDone(textBlockToRTL) && TextBlockDoesNotHaveAnyAnimations(textBlockToRTL, Force) && TextBlockDoesNotHaveRotateTransform(textBlockToRTL, Force)
                || Force
            )
            {
                DoRTLOnTextBlock(textBlockToRTL);
            }
        }

        /// <summary>
        /// Keeps only the last RotateTransform among the group's direct children, or the
        /// RenderTransform itself when it is one. Angle 0 passes; angle 90 throws unless force is
        /// true, in which case the message is only written to Debug.
        /// </summary>
        private bool TextBlockDoesNotHaveRotateTransform(TextBlock textBlockToRTL, bool force)
        {

            RotateTransform rotateThatIsNotZeroAngle = null;

            if (textBlockToRTL.RenderTransform is RotateTransform)            
                rotateThatIsNotZeroAngle = textBlockToRTL.RenderTransform as RotateTransform;            

            if (textBlockToRTL.RenderTransform is TransformGroup)
            {
                foreach (Transform curTransform in ((TransformGroup)textBlockToRTL.RenderTransform).Children)
                {
                    if (curTransform is RotateTransform)
                        rotateThatIsNotZeroAngle = curTransform as RotateTransform;
                }
            }

            if (rotateThatIsNotZeroAngle!=null)
                if (rotateThatIsNotZeroAngle.Angle!=0)
                    ThrowException(force,GetRotateAngleErrorMessage(textBlockToRTL,rotateThatIsNotZeroAngle));
            return true;
        }

        private string GetRotateAngleErrorMessage(TextBlock textBlockToRTL, RotateTransform rotateThatIsNotZeroAngle)
        {            
            return string.Format("TextBlock {0} should not have a RotateTransform angle other then 0 becuase it interfers with the RTLExtender. Currently it has an RotateTransform angle of {1} Please set it back to 0 and use a Loaded Animation to rotate the TextBlock's Canvas", textBlockToRTL.Name, rotateThatIsNotZeroAngle.Angle.ToString());
        }

        /// <summary>
        /// Searches the whole RootCanvas tree, not just the block's parents, for animations whose
        /// target name equals the block's Name; any hit throws unless forced.
        /// </summary>
        private bool TextBlockDoesNotHaveAnyAnimations(TextBlock textBlockToRTL, bool Force)
        {
            List<string> AnimationsNameOnTextBlock = new List<string>();
            IterateOverCanvasAndCheckIfHasAnimatiosOnTextBlock(textBlockToRTL, AnimationsNameOnTextBlock, RootCanvas);
            
            if (AnimationsNameOnTextBlock.Count != 0)
                ThrowException(Force, GetErrorMessageForAnimbationAndTextBlockToRTL(AnimationsNameOnTextBlock, textBlockToRTL));

            return true;
        }

        /// <summary>
        /// True means tolerate: write the message to Debug and continue; false throws
        /// SilverlightToolboxException.
        /// </summary>
        private void ThrowException(bool ForceNotThrowException, string errorMsg)
        {
            if (ForceNotThrowException)
                Debug.WriteLine(errorMsg);
            else
                throw new SilverlightToolboxException(errorMsg);
        }

        /// <summary>
        /// Joins non-empty names with " ,", so ["Fade", "", "Move"] gives "Fade ,Move ,"; if none
        /// are non-empty the text is "Unknown".
        /// </summary>
        private string GetErrorMessageForAnimbationAndTextBlockToRTL(List<string> animationsThatThrowErrorOn, TextBlock textBlockToRTL)
        {
            string AnimationsNames = string.Empty;
            foreach (string curAnimationName in animationsThatThrowErrorOn)
            {
                if (!string.IsNullOrEmpty(curAnimationName))
                    AnimationsNames += curAnimationName + " ,";
            }

            if (string.IsNullOrEmpty(AnimationsNames))
                AnimationsNames = "Unknown";

            return string.Format("TextBlock {0} should not have any animations on it because it will be replaced by the RTLExtender. Animations names: {1}. Please place the TextBlock in a canvas (Right Click --> Group --> Canvas) and point all animations to the Canvas.", textBlockToRTL.Name, AnimationsNames);
        }

        /// <summary>
        /// Checks this element's own resources and triggers first, then recurses, so every element
        /// in the Canvas tree below is inspected.
        /// </summary>
        private void IterateOverCanvasAndCheckIfHasAnimatiosOnTextBlock(TextBlock textBlockToRTL, List<string> AnimationsNameOnTextBlock, UIElement objectToIterateOver)
        {
            IterateOverResourcesAndTriggersAndfindAnimations(textBlockToRTL, AnimationsNameOnTextBlock, objectToIterateOver);

            IterateOverCanvasChildren(textBlockToRTL, AnimationsNameOnTextBlock, objectToIterateOver);
        }

        /// <summary>
        /// Only Canvas children are descended into; elements inside other panels are not visited.
        /// </summary>
        private void IterateOverCanvasChildren(TextBlock textBlockToRTL, List<string> AnimationsNameOnTextBlock, UIElement objectToIterateOver)
        {
            if (objectToIterateOver is Canvas)
            {
                foreach (Visual curVisual in ((Canvas)objectToIterateOver).Children)
                {
                    if (curVisual is UIElement)
                        IterateOverCanvasAndCheckIfHasAnimatiosOnTextBlock(textBlockToRTL, AnimationsNameOnTextBlock, (UIElement)curVisual);
                }
            }
            
        }

        /// <summary>
        /// foreach casts each trigger to EventTrigger and each of its actions to BeginStoryboard
        /// before reading its Storyboard.
        /// </summary>
        private static void IterateOverResourcesAndTriggersAndfindAnimations(TextBlock textBlockToRTL, List<string> AnimationsNameOnTextBlock, UIElement objectToIterateOver)
        {
            foreach (DependencyObject curResource in objectToIterateOver.Resources)
            {
                CheckForAnimatiosAndStoryBoard(textBlockToRTL, AnimationsNameOnTextBlock, curResource);
            }

            foreach (EventTrigger curTrigger in objectToIterateOver.Triggers)
            {
                foreach (BeginStoryboard curAction in curTrigger.Actions)
                {
                    CheckForAnimatiosAndStoryBoard(textBlockToRTL, AnimationsNameOnTextBlock, curAction.Storyboard);
                }
            }
        }

        /// <summary>
        /// Matches by name only. A standalone animation is added under its own Name; for a
        /// storyboard, each matching child is added and the storyboard's Name is added once,
        /// however many of its children match.
        /// </summary>
        private static void CheckForAnimatiosAndStoryBoard(TextBlock textBlockToRTL, List<string> AnimationsNameOnTextBlock, DependencyObject curObjectToCheckNotSetOnTextBlock)
        {
            if (curObjectToCheckNotSetOnTextBlock is System.Windows.Media.Animation.Animation)
            {
                System.Windows.Media.Animation.Animation curAnimation = curObjectToCheckNotSetOnTextBlock as System.Windows.Media.Animation.Animation;

                if (curAnimation.GetValue(System.Windows.Media.Animation.Storyboard.TargetNameProperty).ToString() == textBlockToRTL.Name)
                    AnimationsNameOnTextBlock.Add(curAnimation.Name);
            }

            if (curObjectToCheckNotSetOnTextBlock is System.Windows.Media.Animation.Storyboard)
            {
                System.Windows.Media.Animation.Storyboard curStoryBoard = curObjectToCheckNotSetOnTextBlock as System.Windows.Media.Animation.Storyboard;

                foreach (System.Windows.Media.Animation.Animation curAnimation in curStoryBoard.Children)
                {
                    // A child without a TargetName of its own targets the storyboard's.
                    if ((curAnimation.GetValue(System.Windows.Media.Animation.Storyboard.TargetNameProperty) ?? curStoryBoard.GetValue(System.Windows.Media.Animation.Storyboard.TargetNameProperty)).ToString() == textBlockToRTL.Name)
                    {
                        AnimationsNameOnTextBlock.Add(curAnimation.Name);

                        if (!AnimationsNameOnTextBlock.Contains(curStoryBoard.Name))
                            AnimationsNameOnTextBlock.Add(curStoryBoard.Name);
                    }
                }
            }
        }
        
        /// <summary>
        /// Non-wrapping text is reordered in the same TextBlock; wrapping text goes to the
        /// paragraph algorithm, which returns the blocks that now show it.
        /// </summary>
        private void DoRTLOnTextBlock(TextBlock textBlockToRTL)
        {
            if (textBlockToRTL.TextWrapping == TextWrapping.NoWrap)
            {
                textBlockToRTL.Text = NBidi.NBidi.LogicalToVisual(textBlockToRTL.Text);
                // Indexer assignment replaces any earlier entry, so a forced second pass
                // overwrites the recorded result.
                RTLTextBlockForNonRTLTextBlock[textBlockToRTL] = new List<TextBlock>(new TextBlock[]{textBlockToRTL});
                return;
            }


            List<TextBlock> createdTextBlocks = SilverlightAlignmenetParagraphsToRowsAlgorithem.RtlTextBlockToWrappingScenarios(textBlockToRTL, ForceAllParagraphsAsRTL);
            foreach (TextBlock curTextBlock in createdTextBlocks)
            {
                // Created blocks are marked done so a later canvas walk that finds them does not
                // reverse them again.
                textBlocksAllreadyRTLed.Add(curTextBlock);
            }

            RTLTextBlockForNonRTLTextBlock[textBlockToRTL] = createdTextBlocks ;
        }

        /// <summary>
        /// Check and mark in one step: the block is recorded even if a later check in
        /// ChangeTextBlockToRTL throws, so a retry without Force skips it.
        /// </summary>
        private static bool CheckTextBlockNotAllreadyDone(TextBlock textBlockToRTL)
        {
            if (!textBlocksAllreadyRTLed.Contains(textBlockToRTL))
            {
                textBlocksAllreadyRTLed.Add(textBlockToRTL);
                return true;
            }
            return false;            
        }

        /// <summary>
        /// Public entry for code: walks any canvas, ignoring the target lists, though the walk
        /// still skips excluded canvases and text blocks.
        /// </summary>
        public void RTLCanvas(Canvas canvasToRTL)
        {
            RTLCanvas(canvasToRTL, false);
        }

        public void RTLCanvas(Canvas canvasToRTL, bool forceRTL)
        {
            List<TextBlock> foundTextBlocks = new List<TextBlock>();
            IterateOverCanvasAndFindTextBlocksToRTL(canvasToRTL, foundTextBlocks);

            foreach (TextBlock curTextBlock in foundTextBlocks)
                ChangeTextBlockToRTL(curTextBlock, forceRTL);
        }

        public void RTLTextBlock(TextBlock textBlockToRTL)
        {
            RTLTextBlock(textBlockToRTL ,false);
        }

        /// <summary>
        /// Passes the block straight through, so the excluded list is not consulted here.
        /// </summary>
        public void RTLTextBlock(TextBlock textBlockToRTL,bool forceRTL)
        {
            ChangeTextBlockToRTL(textBlockToRTL, forceRTL);
        }

        /// <summary>
        /// Excluded canvases drop their whole subtree; excluded text blocks are left out as they
        /// are found.
        /// </summary>
        private void IterateOverCanvasAndFindTextBlocksToRTL(Canvas canvasToIterateOver,List<TextBlock> foundTextBlocks)
        {
            foreach (Visual curChild in canvasToIterateOver.Children)
            {
                if (curChild is TextBlock)
                    if (!ExcludedTextBlocks.Contains(curChild as TextBlock))
                        foundTextBlocks.Add(curChild as TextBlock);
                if (curChild is Canvas)
                    if (!ExcludedCanvases.Contains(curChild as Canvas))
                        IterateOverCanvasAndFindTextBlocksToRTL(curChild as Canvas, foundTextBlocks);
                
            }
        }

        /// <summary>
        /// False when both target lists are empty, which switches Loaded to whole-tree mode.
        /// </summary>
        private bool HasCanvasesOrTextBlocks
        {
            get
            {
                return HasCanvases || HasTextBlocks;
            }
        }

        private bool HasTextBlocks
        {
            get
            {
                return TargetTextBlocks.Count!=0;
            }
        }

        private bool HasCanvases
        {
            get
            {
                return TargetCanvases.Count != 0;
            }
        }

        /// <summary>
        /// Loaded reads this list; left empty it counts as no target canvases.
        /// </summary>
        [FillXamlElementssByName("TargetCanvasesName")]
        internal List<Canvas> TargetCanvases
        {
            get 
            {
                return _TargetCanvases;
            }
            set 
            {
                _TargetCanvases = value;
            }
        }

        public string TargetCanvasesName { get; set; }
        private List<Canvas> _TargetCanvases = new List<Canvas>();

        [FillXamlElementssByName("TargetTextBlocksName")]
        internal List<TextBlock> TargetTextBlocks
        {
            get
            {
                return _TargetTextBlocks;
            }
            set
            {
                _TargetTextBlocks = value;
            }
        }

        public string TargetTextBlocksName { get; set; }
        private List<TextBlock> _TargetTextBlocks = new List<TextBlock>();

        /// <summary>
        /// Checked both during the recursive walk and before the canvas loop, so an excluded canvas
        /// is never entered.
        /// </summary>
        [FillXamlElementssByName("ExcludedCanvasesName")]
        internal List<Canvas> ExcludedCanvases
        {
            get
            {
                return _ExcludedCanvases;
            }
            set
            {
                _ExcludedCanvases = value;
            }
        }

        public string ExcludedCanvasesName { get; set; }
        private List<Canvas> _ExcludedCanvases = new List<Canvas>();

        [FillXamlElementssByName("ExcludedTextBlocksName")]
        internal List<TextBlock> ExcludedTextBlocks
        {
            get
            {
                return _ExcludedTextBlocks;
            }
            set
            {
                _ExcludedTextBlocks = value;
            }
        }

        public string ExcludedTextBlocksName { get; set; }
        private List<TextBlock> _ExcludedTextBlocks = new List<TextBlock>();

        /// <summary>
        /// Passed only to the wrapping algorithm; the NoWrap path ignores it.
        /// </summary>
        public bool ForceAllParagraphsAsRTL { get; set; }
    }


}
