// Stand-in for Android.Widget.CompoundButton of Mono.Android: a checked state; a click toggles it.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public abstract class CompoundButton : Button
    {
        IOnCheckedChangeListener onCheckedChangeListener;
        bool isChecked;

        protected CompoundButton(Context context) : base(context)
        {
        }

        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                {
                    return;
                }
                isChecked = value;
                onCheckedChangeListener?.OnCheckedChanged(this, value);
            }
        }

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => onCheckedChangeListener = listener;

        public override bool PerformClick()
        {
            Checked = !Checked;
            return base.PerformClick();
        }

        internal override void ApplyAttribute(string name, string value)
        {
            if (name == "checked")
            {
                isChecked = value == "true";
                return;
            }
            base.ApplyAttribute(name, value);
        }

        internal override string Describe() => (Checked ? "[x] " : "[ ] ") + base.Describe();

        public interface IOnCheckedChangeListener : IJavaObject
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }
    }
}
