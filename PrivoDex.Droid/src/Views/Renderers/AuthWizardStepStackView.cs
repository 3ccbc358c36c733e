/*
 * Step indicator of the sign-up wizard: one bar per step laid out side by side with equal widths.
 * The bars up to and including the current step take the highlight colour, the rest the step
 * colour. Setting any of the four properties redraws the bars.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PrivoDex.Controls.Droid.Extensions;

namespace PrivoDex.Droid.Views.Renderers
{
    [Register("privodex.droid.views.renderers.AuthWizardStepStackView")]
    public class AuthWizardStepStackView : LinearLayout
    {
        private int _totalStepCount;
        private int _currentStepIndex;
        private Color _stepColor = Color.LightGray;
        private Color _stepHighlightColor = Color.DarkGray;

        public AuthWizardStepStackView(Context context) : this(context, null)
        {
        }

        public AuthWizardStepStackView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Horizontal;
        }

        protected AuthWizardStepStackView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int TotalStepCount
        {
            get => _totalStepCount;
            set
            {
                _totalStepCount = Math.Max(0, value);
                UpdateSteps();
            }
        }

        public int CurrentStepIndex
        {
            get => _currentStepIndex;
            set
            {
                _currentStepIndex = value;
                UpdateSteps();
            }
        }

        public Color StepColor
        {
            get => _stepColor;
            set
            {
                _stepColor = value;
                UpdateSteps();
            }
        }

        public Color StepHighlightColor
        {
            get => _stepHighlightColor;
            set
            {
                _stepHighlightColor = value;
                UpdateSteps();
            }
        }

        /// <summary>
        /// Adds or removes bars to match the step count, then colours each one; bars are 3 dp
        /// apart.
        /// </summary>
        private void UpdateSteps()
        {
            while (ChildCount > _totalStepCount)
            {
                RemoveViewAt(ChildCount - 1);
            }

            var spacing = (int)Context.ConvertDpToPx(3);
            while (ChildCount < _totalStepCount)
            {
                var layoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1f);
                if (ChildCount > 0)
                {
                    layoutParameters.LeftMargin = spacing;
                }

                AddView(new View(Context), layoutParameters);
            }

            for (int i = 0; i < ChildCount; i++)
            {
                GetChildAt(i).SetBackgroundColor(i <= _currentStepIndex ? _stepHighlightColor : _stepColor);
            }
        }
    }
}
