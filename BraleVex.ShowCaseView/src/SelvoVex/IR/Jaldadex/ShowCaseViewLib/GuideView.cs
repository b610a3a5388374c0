/*
 * Exposes a Java overlay view, GuideView, and its nested Builder to C# through JNI. Each public
 * member packs its arguments into a stack-allocated JniArgumentValue array and invokes the Java
 * method named by an id string of the form name.signature through the class's cached
 * JniPeerMembers. Any Java reference that comes back is wrapped as a managed peer. In the other
 * direction, each registered member names a Get...Handler method that lazily builds a static
 * delegate to an n_ method, so Java calls can reach overrides in managed subclasses. GuideView has
 * only a handle-wrapping constructor, so from C# a usable instance comes from configuring a
 * Builder and calling Build.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace SelvoVex.IR.Jaldadex.ShowCaseViewLib {

	// Metadata.xml XPath class reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView']"
	[global::Android.Runtime.Register ("selvovex/ir/jaldadex/showcaseviewlib/GuideView", DoNotGenerateAcw=true)]
	public class GuideView : global::Android.Widget.FrameLayout {
		/// <summary>
		/// Binds this managed type to the Java class by its JNI name. Every method and instance id
		/// used by the Invoke calls below is looked up and cached through this object, so the name
		/// must match the Java class exactly or lookups fail when first used.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("selvovex/ir/jaldadex/showcaseviewlib/GuideView", typeof (GuideView));

		/// <summary>
		/// Handle of the Java class object, read from the same peer members. The new modifier hides
		/// the base FrameLayout binding's class_ref, so code asking GuideView for its class gets
		/// this Java class rather than the base one.
		/// </summary>
		internal new static nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the runtime this class's peer members, so calls routed through the base machinery
		/// resolve against GuideView and not against a base Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report the Java class handle and managed type this
		/// binding stands for. Both read the same _members as JniPeerMembers, so the three
		/// properties always describe one class.
		/// </summary>
		protected override nint ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java GuideView handle instead of creating a Java object; transfer
		/// tells the wrapper whether it takes over the reference. GetObject uses this path when it
		/// materialises a peer, as in Builder.Build.
		/// </summary>
		protected GuideView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached callback delegate for isShowing. It stays null until GetIsShowingHandler first
		/// runs and is then reused on every later request.
		/// </summary>
		static Delegate cb_isShowing;
		/// <summary>
		/// Named as the third argument of the Register attribute on IsShowing, so the runtime can
		/// find it by name when it needs a native entry point for isShowing. The delegate wraps
		/// n_IsShowing through JNINativeWrapper.CreateDelegate and is created only on the first
		/// call.
		/// </summary>
		static Delegate GetIsShowingHandler ()
		{
			if (cb_isShowing == null)
				cb_isShowing = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsShowing);
			return cb_isShowing;
		}

		/// <summary>
		/// Entry point for calls arriving from Java. It resolves the managed GuideView for the
		/// incoming handle with DoNotTransfer, because the reference belongs to the Java caller,
		/// then reads the virtual IsShowing so an override in a managed subclass supplies the
		/// answer returned as the Z result.
		/// </summary>
		static bool n_IsShowing (IntPtr jnienv, IntPtr native__this)
		{
			global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsShowing;
		}

		/// <summary>
		/// Reads the state from the Java object through a virtual call, so the Java class's own
		/// isShowing or a Java override runs.
		/// </summary>
		public virtual unsafe bool IsShowing {
			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView']/method[@name='isShowing' and count(parameter)=0]"
			[Register ("isShowing", "()Z", "GetIsShowingHandler")]
			get {
				// The ()Z signature takes no parameters, so the argument pointer is null; the
				// boolean comes straight back as the property value.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isShowing.()Z", this, null);
			}
		}

		/// <summary>
		/// Lazily filled delegate cache for dismiss, following the same pattern as cb_isShowing.
		/// </summary>
		static Delegate cb_dismiss;
		static Delegate GetDismissHandler ()
		{
			if (cb_dismiss == null)
				cb_dismiss = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Dismiss);
			return cb_dismiss;
		}

		/// <summary>
		/// Forwards a Java-side dismiss call to the managed virtual Dismiss after looking up the
		/// peer without owning the reference. Nothing is returned, matching the V in the signature.
		/// </summary>
		static void n_Dismiss (IntPtr jnienv, IntPtr native__this)
		{
			global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Dismiss ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView']/method[@name='dismiss' and count(parameter)=0]"
		[Register ("dismiss", "()V", "GetDismissHandler")]
		public virtual unsafe void Dismiss ()
		{
			// No arguments are needed, so null is passed for the argument array. The id must keep
			// the name and signature in step with the Register attribute above, or the method
			// lookup fails.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("dismiss.()V", this, null);
		}

		/// <summary>
		/// Delegate cache for setContentSpan. The _JniMarshal_PPL_V delegate type matches
		/// n_SetContentSpan: environment and this pointers, one object reference argument, and no
		/// result.
		/// </summary>
		static Delegate cb_setContentSpan_Landroid_text_Spannable_;
		static Delegate GetSetContentSpan_Landroid_text_Spannable_Handler ()
		{
			if (cb_setContentSpan_Landroid_text_Spannable_ == null)
				cb_setContentSpan_Landroid_text_Spannable_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetContentSpan_Landroid_text_Spannable_);
			return cb_setContentSpan_Landroid_text_Spannable_;
		}

		/// <summary>
		/// Turns both raw handles into managed peers without taking ownership, since the caller
		/// keeps its references. A zero span handle comes out as a null ISpannable before
		/// SetContentSpan is called.
		/// </summary>
		static void n_SetContentSpan_Landroid_text_Spannable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_span)
		{
			global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Text.ISpannable p0 = global::Java.Lang.Object.GetObject<global::Android.Text.ISpannable> (native_span, JniHandleOwnership.DoNotTransfer);
			__this.SetContentSpan (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView']/method[@name='setContentSpan' and count(parameter)=1 and parameter[1][@type='android.text.Spannable']]"
		[Register ("setContentSpan", "(Landroid/text/Spannable;)V", "GetSetContentSpan_Landroid_text_Spannable_Handler")]
		public virtual unsafe void SetContentSpan (global::Android.Text.ISpannable span)
		{
			// The id pairs the Java method name with its JNI signature: one android.text.Spannable
			// parameter and a void return.
			const string __id = "setContentSpan.(Landroid/text/Spannable;)V";
			// A single stack slot holds the one argument. It only needs to live until the Java
			// call returns, so no heap array is allocated.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null span is sent as a zero handle, which Java receives as null. Otherwise the
			// interface is cast to Java.Lang.Object to reach its handle, so span must be a
			// Java-backed object for the cast to succeed.
			__args [0] = new JniArgumentValue ((span == null) ? IntPtr.Zero : ((global::Java.Lang.Object) span).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			// Keeps the span wrapper reachable until after the Java call. Without it, the wrapper
			// could be collected and its handle released while Java is still using the raw handle
			// taken from it.
			GC.KeepAlive (span);
		}

		/// <summary>
		/// Delegate cache for setContentText. It also uses a PPL_V delegate, because a Java string
		/// arrives as an object reference like any other object.
		/// </summary>
		static Delegate cb_setContentText_Ljava_lang_String_;
		static Delegate GetSetContentText_Ljava_lang_String_Handler ()
		{
			if (cb_setContentText_Ljava_lang_String_ == null)
				cb_setContentText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetContentText_Ljava_lang_String_);
			return cb_setContentText_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the Java string into a managed string with JNIEnv.GetString without freeing the
		/// caller's reference, then hands it to the virtual SetContentText.
		/// </summary>
		static void n_SetContentText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_str)
		{
			global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_str, JniHandleOwnership.DoNotTransfer);
			__this.SetContentText (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView']/method[@name='setContentText' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setContentText", "(Ljava/lang/String;)V", "GetSetContentText_Ljava_lang_String_Handler")]
		public virtual unsafe void SetContentText (string str)
		{
			// The signature names java.lang.String as the single parameter and void as the result.
			const string __id = "setContentText.(Ljava/lang/String;)V";
			// Creates a Java string holding a copy of str as a JNI local reference, which has to
			// be released explicitly; the finally block below does that.
			IntPtr native_str = JNIEnv.NewString (str);
			// The Java call sits inside try so the local string reference is released on every
			// path, including when the call throws.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_str);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees the local reference even if the Java call throws. JNI local references are
				// limited in number, so leaking one per call could exhaust them when this runs
				// repeatedly on one thread.
				JNIEnv.DeleteLocalRef (native_str);
			}
		}

		/// <summary>
		/// Delegate cache for setContentTextSize. PPI_V marks a single Java int argument passed by
		/// value and a void result.
		/// </summary>
		static Delegate cb_setContentTextSize_I;
		static Delegate GetSetContentTextSize_IHandler ()
		{
			if (cb_setContentTextSize_I == null)
				cb_setContentTextSize_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetContentTextSize_I);
			return cb_setContentTextSize_I;
		}

		/// <summary>
		/// The int arrives as a plain value, so only the this handle needs resolving before the
		/// virtual SetContentTextSize is called.
		/// </summary>
		static void n_SetContentTextSize_I (IntPtr jnienv, IntPtr native__this, int size)
		{
			global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetContentTextSize (size);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView']/method[@name='setContentTextSize' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setContentTextSize", "(I)V", "GetSetContentTextSize_IHandler")]
		public virtual unsafe void SetContentTextSize (int size)
		{
			// The (I)V signature takes a Java int. Because the argument is a value and not a
			// reference, nothing has to be released or kept alive afterwards.
			const string __id = "setContentTextSize.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The JniArgumentValue constructor for int stores size as a jint, so a value such as
			// 18 reaches Java unchanged.
			__args [0] = new JniArgumentValue (size);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Delegate cache for setContentTypeFace; a Typeface arrives from Java as an object
		/// reference, hence PPL_V.
		/// </summary>
		static Delegate cb_setContentTypeFace_Landroid_graphics_Typeface_;
		static Delegate GetSetContentTypeFace_Landroid_graphics_Typeface_Handler ()
		{
			if (cb_setContentTypeFace_Landroid_graphics_Typeface_ == null)
				cb_setContentTypeFace_Landroid_graphics_Typeface_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetContentTypeFace_Landroid_graphics_Typeface_);
			return cb_setContentTypeFace_Landroid_graphics_Typeface_;
		}

		/// <summary>
		/// Resolves the caller's Typeface handle to a managed Typeface without owning it; a zero
		/// handle becomes null before the virtual SetContentTypeFace runs.
		/// </summary>
		static void n_SetContentTypeFace_Landroid_graphics_Typeface_ (IntPtr jnienv, IntPtr native__this, IntPtr native_typeFace)
		{
			global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Typeface p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (native_typeFace, JniHandleOwnership.DoNotTransfer);
			__this.SetContentTypeFace (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView']/method[@name='setContentTypeFace' and count(parameter)=1 and parameter[1][@type='android.graphics.Typeface']]"
		[Register ("setContentTypeFace", "(Landroid/graphics/Typeface;)V", "GetSetContentTypeFace_Landroid_graphics_Typeface_Handler")]
		public virtual unsafe void SetContentTypeFace (global::Android.Graphics.Typeface typeFace)
		{
			// Signature for a single android.graphics.Typeface parameter with no result.
			const string __id = "setContentTypeFace.(Landroid/graphics/Typeface;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null typeFace is passed as a zero handle, which Java sees as null; otherwise the
			// wrapper's own handle is passed directly, without a new reference.
			__args [0] = new JniArgumentValue ((typeFace == null) ? IntPtr.Zero : ((global::Java.Lang.Object) typeFace).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			// Holds the Typeface wrapper alive past the call, because the argument array only
			// carries its raw handle and a finalized wrapper could release that handle mid-call.
			GC.KeepAlive (typeFace);
		}

		/// <summary>
		/// Delegate cache for setTitle, built the same way as the setContentText one.
		/// </summary>
		static Delegate cb_setTitle_Ljava_lang_String_;
		static Delegate GetSetTitle_Ljava_lang_String_Handler ()
		{
			if (cb_setTitle_Ljava_lang_String_ == null)
				cb_setTitle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTitle_Ljava_lang_String_);
			return cb_setTitle_Ljava_lang_String_;
		}

		/// <summary>
		/// Turns the incoming Java title string into a managed copy without releasing the caller's
		/// reference, then calls the virtual SetTitle.
		/// </summary>
		static void n_SetTitle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_str)
		{
			global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_str, JniHandleOwnership.DoNotTransfer);
			__this.SetTitle (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView']/method[@name='setTitle' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setTitle", "(Ljava/lang/String;)V", "GetSetTitle_Ljava_lang_String_Handler")]
		public virtual unsafe void SetTitle (string str)
		{
			// The id must match the Java setTitle overload that takes one java.lang.String and
			// returns void.
			const string __id = "setTitle.(Ljava/lang/String;)V";
			// A fresh Java string copy of str is created as a local reference, which the finally
			// block releases after the call.
			IntPtr native_str = JNIEnv.NewString (str);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_str);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Releases the Java string whether the call completes or throws, so repeated calls
				// do not build up local references.
				JNIEnv.DeleteLocalRef (native_str);
			}
		}

		/// <summary>
		/// Delegate cache for setTitleTextSize, built on first request and reused afterwards.
		/// </summary>
		static Delegate cb_setTitleTextSize_I;
		static Delegate GetSetTitleTextSize_IHandler ()
		{
			if (cb_setTitleTextSize_I == null)
				cb_setTitleTextSize_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetTitleTextSize_I);
			return cb_setTitleTextSize_I;
		}

		/// <summary>
		/// Passes the raw int from Java straight to the virtual SetTitleTextSize after resolving
		/// the managed peer.
		/// </summary>
		static void n_SetTitleTextSize_I (IntPtr jnienv, IntPtr native__this, int size)
		{
			global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetTitleTextSize (size);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView']/method[@name='setTitleTextSize' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setTitleTextSize", "(I)V", "GetSetTitleTextSize_IHandler")]
		public virtual unsafe void SetTitleTextSize (int size)
		{
			// The (I)V signature takes one Java int, so the value goes by value and needs no
			// cleanup.
			const string __id = "setTitleTextSize.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// size is copied into the slot as a jint; for example, a title size of 22 arrives in
			// Java as 22.
			__args [0] = new JniArgumentValue (size);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Delegate cache for setTitleTypeFace, using the one-reference-argument PPL_V delegate
		/// shape.
		/// </summary>
		static Delegate cb_setTitleTypeFace_Landroid_graphics_Typeface_;
		static Delegate GetSetTitleTypeFace_Landroid_graphics_Typeface_Handler ()
		{
			if (cb_setTitleTypeFace_Landroid_graphics_Typeface_ == null)
				cb_setTitleTypeFace_Landroid_graphics_Typeface_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTitleTypeFace_Landroid_graphics_Typeface_);
			return cb_setTitleTypeFace_Landroid_graphics_Typeface_;
		}

		/// <summary>
		/// Looks up both the GuideView and the Typeface peers from the caller's handles without
		/// owning them; a zero Typeface handle becomes null.
		/// </summary>
		static void n_SetTitleTypeFace_Landroid_graphics_Typeface_ (IntPtr jnienv, IntPtr native__this, IntPtr native_typeFace)
		{
			global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Typeface p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (native_typeFace, JniHandleOwnership.DoNotTransfer);
			__this.SetTitleTypeFace (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView']/method[@name='setTitleTypeFace' and count(parameter)=1 and parameter[1][@type='android.graphics.Typeface']]"
		[Register ("setTitleTypeFace", "(Landroid/graphics/Typeface;)V", "GetSetTitleTypeFace_Landroid_graphics_Typeface_Handler")]
		public virtual unsafe void SetTitleTypeFace (global::Android.Graphics.Typeface typeFace)
		{
			// Signature for the single Typeface parameter; this id is separate from the content
			// typeface id, so the two setters configure different text.
			const string __id = "setTitleTypeFace.(Landroid/graphics/Typeface;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// Null maps to a zero handle, and Java receives null; any other Typeface passes its
			// existing handle.
			__args [0] = new JniArgumentValue ((typeFace == null) ? IntPtr.Zero : ((global::Java.Lang.Object) typeFace).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			// The KeepAlive comes after the call so the Typeface wrapper cannot be finalized while
			// Java holds only its raw handle.
			GC.KeepAlive (typeFace);
		}

		/// <summary>
		/// Delegate cache for show; PP_V means only the environment and this pointers come in and
		/// nothing is returned.
		/// </summary>
		static Delegate cb_show;
		static Delegate GetShowHandler ()
		{
			if (cb_show == null)
				cb_show = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Show);
			return cb_show;
		}

		/// <summary>
		/// Forwards a Java show call to the managed virtual Show so a managed override can take
		/// part.
		/// </summary>
		static void n_Show (IntPtr jnienv, IntPtr native__this)
		{
			global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Show ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView']/method[@name='show' and count(parameter)=0]"
		[Register ("show", "()V", "GetShowHandler")]
		public virtual unsafe void Show ()
		{
			// Invokes the Java show with no arguments; what it displays is governed by how the
			// Builder that produced this view was configured.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("show.()V", this, null);
		}

		/// <summary>
		/// Delegate cache for updateGuideViewLocation, filled on first use like the others.
		/// </summary>
		static Delegate cb_updateGuideViewLocation;
		static Delegate GetUpdateGuideViewLocationHandler ()
		{
			if (cb_updateGuideViewLocation == null)
				cb_updateGuideViewLocation = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_UpdateGuideViewLocation);
			return cb_updateGuideViewLocation;
		}

		/// <summary>
		/// Resolves the peer for the incoming this handle and calls the virtual
		/// UpdateGuideViewLocation; there are no arguments to convert.
		/// </summary>
		static void n_UpdateGuideViewLocation (IntPtr jnienv, IntPtr native__this)
		{
			global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.UpdateGuideViewLocation ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView']/method[@name='updateGuideViewLocation' and count(parameter)=0]"
		[Register ("updateGuideViewLocation", "()V", "GetUpdateGuideViewLocationHandler")]
		public virtual unsafe void UpdateGuideViewLocation ()
		{
			// No-argument void call on the Java object, passing null for the argument array.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("updateGuideViewLocation.()V", this, null);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']"
		[global::Android.Runtime.Register ("selvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder", DoNotGenerateAcw=true)]
		public class Builder : global::Java.Lang.Object {
			/// <summary>
			/// The Builder has its own peer members keyed by the JNI name of the nested Java class,
			/// where $ separates outer and inner class names, so its method ids never mix with
			/// GuideView's.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("selvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder", typeof (Builder));

			/// <summary>
			/// Java class handle for the nested Builder class; new hides the inherited class_ref so
			/// this class reports its own Java class.
			/// </summary>
			internal new static nint class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Supplies the Builder's own peer members to the runtime, separate from the outer
			/// GuideView's.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// ThresholdClass and ThresholdType describe the Builder class, read from the same
			/// members as JniPeerMembers so the values always agree.
			/// </summary>
			protected override nint ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java Builder handle; GetObject uses it when a setter returns a
			/// Builder that has no managed peer yet.
			/// </summary>
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/constructor[@name='GuideView.Builder' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
			[Register (".ctor", "(Landroid/content/Context;)V", "")]
			public unsafe Builder (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The base call starts the wrapper with no handle. A non-zero handle here means
				// the runtime has already attached a Java instance to this wrapper, as when Java
				// constructs a managed subclass, so creating a second Java object would leave one
				// of them orphaned.
				if (Handle != IntPtr.Zero)
					return;

				// Constructor signature: one android.content.Context argument. A constructor id
				// carries no method name, only the signature.
				const string __id = "(Landroid/content/Context;)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is passed as a zero handle and reaches the Java constructor as
				// null; otherwise the context's existing handle is used.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// Passing the runtime type of this, not typeof(Builder), lets a managed subclass
				// of Builder get an instance of its own Java class.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// Attaches the new Java object to this wrapper, which takes over the returned
				// local reference, so no separate delete is needed here.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs after the handle is set, so if the Java constructor calls an overridden
				// method, the callback can already find this managed peer.
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				// Keeps the context wrapper reachable until construction is finished, because the
				// Java constructor only received its raw handle.
				GC.KeepAlive (context);
			}

			/// <summary>
			/// Delegate cache for build. PP_L means no arguments and an object reference returned
			/// to Java.
			/// </summary>
			static Delegate cb_build;
			static Delegate GetBuildHandler ()
			{
				if (cb_build == null)
					cb_build = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Build);
				return cb_build;
			}

			/// <summary>
			/// Calls the virtual Build on the managed peer and turns the resulting GuideView into a
			/// local JNI handle for the Java caller; a null result becomes a zero handle.
			/// </summary>
			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='build' and count(parameter)=0]"
			[Register ("build", "()Lselvovex/ir/jaldadex/showcaseviewlib/GuideView;", "GetBuildHandler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView Build ()
			{
				// The signature returns the Java GuideView class, so the result is wrapped as
				// GuideView below.
				const string __id = "build.()Lselvovex/ir/jaldadex/showcaseviewlib/GuideView;";
				// Calls the Java build with no arguments; __rm holds the local reference to the
				// view it returns.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned reference as a managed GuideView, taking ownership of the
				// local reference so it is released by the wrapper rather than leaked.
				return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Delegate cache for setCircleIndicatorSize. PPF_L marks one Java float argument and a
			/// returned object reference, since every Builder setter returns a Builder.
			/// </summary>
			static Delegate cb_setCircleIndicatorSize_F;
			static Delegate GetSetCircleIndicatorSize_FHandler ()
			{
				if (cb_setCircleIndicatorSize_F == null)
					cb_setCircleIndicatorSize_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_L) n_SetCircleIndicatorSize_F);
				return cb_setCircleIndicatorSize_F;
			}

			/// <summary>
			/// Passes the float from Java to the virtual setter and returns the resulting Builder
			/// as a new local handle for the caller.
			/// </summary>
			static IntPtr n_SetCircleIndicatorSize_F (IntPtr jnienv, IntPtr native__this, float size)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetCircleIndicatorSize (size));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='setCircleIndicatorSize' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setCircleIndicatorSize", "(F)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;", "GetSetCircleIndicatorSize_FHandler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetCircleIndicatorSize (float size)
			{
				// The F in the signature is a Java float; the return type is the Builder, which is
				// what makes chained calls possible.
				const string __id = "setCircleIndicatorSize.(F)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// size is stored as a jfloat; a value such as 12.5 reaches Java unchanged, since
				// C# float and Java float are both 32-bit IEEE values.
				__args [0] = new JniArgumentValue (size);
				// __rm carries the local reference to whatever Builder the Java method returns.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Wraps that result as a managed Builder with ownership of the local reference, so
				// callers can keep chaining setters on it.
				return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Delegate cache for setCircleInnerIndicatorSize, same float-in and Builder-out shape
			/// as the outer circle size.
			/// </summary>
			static Delegate cb_setCircleInnerIndicatorSize_F;
			static Delegate GetSetCircleInnerIndicatorSize_FHandler ()
			{
				if (cb_setCircleInnerIndicatorSize_F == null)
					cb_setCircleInnerIndicatorSize_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_L) n_SetCircleInnerIndicatorSize_F);
				return cb_setCircleInnerIndicatorSize_F;
			}

			/// <summary>
			/// Resolves the Builder peer and forwards the float to the virtual
			/// SetCircleInnerIndicatorSize, returning its Builder as a local handle.
			/// </summary>
			static IntPtr n_SetCircleInnerIndicatorSize_F (IntPtr jnienv, IntPtr native__this, float size)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetCircleInnerIndicatorSize (size));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='setCircleInnerIndicatorSize' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setCircleInnerIndicatorSize", "(F)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;", "GetSetCircleInnerIndicatorSize_FHandler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetCircleInnerIndicatorSize (float size)
			{
				// Separate id from setCircleIndicatorSize, so each of the circle-related setters
				// sets its own value on the Java Builder.
				const string __id = "setCircleInnerIndicatorSize.(F)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The float travels by value, so no reference has to be released or kept alive
				// afterwards.
				__args [0] = new JniArgumentValue (size);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Returns the Java method's Builder result wrapped for chaining; the wrapper owns
				// the local reference.
				return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Delegate cache for setCircleStrokeIndicatorSize, also float in and Builder out.
			/// </summary>
			static Delegate cb_setCircleStrokeIndicatorSize_F;
			static Delegate GetSetCircleStrokeIndicatorSize_FHandler ()
			{
				if (cb_setCircleStrokeIndicatorSize_F == null)
					cb_setCircleStrokeIndicatorSize_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_L) n_SetCircleStrokeIndicatorSize_F);
				return cb_setCircleStrokeIndicatorSize_F;
			}

			/// <summary>
			/// Forwards a Java caller's float to the virtual managed setter, then converts the
			/// returned Builder into a local handle.
			/// </summary>
			static IntPtr n_SetCircleStrokeIndicatorSize_F (IntPtr jnienv, IntPtr native__this, float size)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetCircleStrokeIndicatorSize (size));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='setCircleStrokeIndicatorSize' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setCircleStrokeIndicatorSize", "(F)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;", "GetSetCircleStrokeIndicatorSize_FHandler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetCircleStrokeIndicatorSize (float size)
			{
				// Float-parameter signature returning the nested Builder class.
				const string __id = "setCircleStrokeIndicatorSize.(F)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// size is placed in the single stack slot as a jfloat for the call below.
				__args [0] = new JniArgumentValue (size);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The result is wrapped with TransferLocalRef, so the Java local reference from
				// the call is not left behind.
				return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Delegate cache for the Builder's setContentSpan; PPL_L means one object argument in
			/// and one object reference out.
			/// </summary>
			static Delegate cb_setContentSpan_Landroid_text_Spannable_;
			static Delegate GetSetContentSpan_Landroid_text_Spannable_Handler ()
			{
				if (cb_setContentSpan_Landroid_text_Spannable_ == null)
					cb_setContentSpan_Landroid_text_Spannable_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetContentSpan_Landroid_text_Spannable_);
				return cb_setContentSpan_Landroid_text_Spannable_;
			}

			/// <summary>
			/// Converts the caller's Builder and span handles to peers without owning them; a zero
			/// span handle becomes null before the virtual setter is called.
			/// </summary>
			static IntPtr n_SetContentSpan_Landroid_text_Spannable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_span)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Text.ISpannable p0 = global::Java.Lang.Object.GetObject<global::Android.Text.ISpannable> (native_span, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetContentSpan (p0));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='setContentSpan' and count(parameter)=1 and parameter[1][@type='android.text.Spannable']]"
			[Register ("setContentSpan", "(Landroid/text/Spannable;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;", "GetSetContentSpan_Landroid_text_Spannable_Handler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetContentSpan (global::Android.Text.ISpannable span)
			{
				// This id differs from GuideView's setContentSpan id only in its return type,
				// which here is the Builder.
				const string __id = "setContentSpan.(Landroid/text/Spannable;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Null span becomes a zero handle; any other span must be a Java.Lang.Object so
				// its handle can be passed.
				__args [0] = new JniArgumentValue ((span == null) ? IntPtr.Zero : ((global::Java.Lang.Object) span).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The result is stored first so that the KeepAlive below still covers the whole
				// Java call and the wrapping of its result.
				var __return = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Keeps the span wrapper alive until the Java call has finished with its raw
				// handle.
				GC.KeepAlive (span);
				return __return;
			}

			/// <summary>
			/// Delegate cache for the Builder's setContentText; the string comes in as a reference,
			/// hence PPL_L.
			/// </summary>
			static Delegate cb_setContentText_Ljava_lang_String_;
			static Delegate GetSetContentText_Ljava_lang_String_Handler ()
			{
				if (cb_setContentText_Ljava_lang_String_ == null)
					cb_setContentText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetContentText_Ljava_lang_String_);
				return cb_setContentText_Ljava_lang_String_;
			}

			/// <summary>
			/// Copies the incoming Java string to a managed string without freeing it, then returns
			/// the Builder produced by the virtual SetContentText.
			/// </summary>
			static IntPtr n_SetContentText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_contentText)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_contentText, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetContentText (p0));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='setContentText' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setContentText", "(Ljava/lang/String;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;", "GetSetContentText_Ljava_lang_String_Handler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetContentText (string contentText)
			{
				// Java String parameter, Builder result.
				const string __id = "setContentText.(Ljava/lang/String;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;";
				// Makes a Java local-reference copy of contentText; the finally block releases it.
				IntPtr native_contentText = JNIEnv.NewString (contentText);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_contentText);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					// The return inside try still runs the finally, so the string reference is
					// deleted after the result has been wrapped.
					return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Frees the Java string on both normal return and exception, keeping local
					// references from piling up across chained calls.
					JNIEnv.DeleteLocalRef (native_contentText);
				}
			}

			/// <summary>
			/// Delegate cache for the Builder's setContentTextSize, with one int in and a Builder
			/// reference out.
			/// </summary>
			static Delegate cb_setContentTextSize_I;
			static Delegate GetSetContentTextSize_IHandler ()
			{
				if (cb_setContentTextSize_I == null)
					cb_setContentTextSize_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_SetContentTextSize_I);
				return cb_setContentTextSize_I;
			}

			/// <summary>
			/// The int needs no conversion; only the Builder peer is looked up before the virtual
			/// call.
			/// </summary>
			static IntPtr n_SetContentTextSize_I (IntPtr jnienv, IntPtr native__this, int size)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetContentTextSize (size));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='setContentTextSize' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setContentTextSize", "(I)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;", "GetSetContentTextSize_IHandler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetContentTextSize (int size)
			{
				const string __id = "setContentTextSize.(I)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// size is stored as a jint in the single argument slot.
				__args [0] = new JniArgumentValue (size);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Wraps the returned Builder for chaining, taking ownership of its local
				// reference.
				return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Delegate cache for the Builder's setContentTypeFace.
			/// </summary>
			static Delegate cb_setContentTypeFace_Landroid_graphics_Typeface_;
			static Delegate GetSetContentTypeFace_Landroid_graphics_Typeface_Handler ()
			{
				if (cb_setContentTypeFace_Landroid_graphics_Typeface_ == null)
					cb_setContentTypeFace_Landroid_graphics_Typeface_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetContentTypeFace_Landroid_graphics_Typeface_);
				return cb_setContentTypeFace_Landroid_graphics_Typeface_;
			}

			/// <summary>
			/// Resolves the Typeface handle without owning it; null from Java stays null on the
			/// managed side.
			/// </summary>
			static IntPtr n_SetContentTypeFace_Landroid_graphics_Typeface_ (IntPtr jnienv, IntPtr native__this, IntPtr native_typeFace)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Graphics.Typeface p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (native_typeFace, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetContentTypeFace (p0));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='setContentTypeFace' and count(parameter)=1 and parameter[1][@type='android.graphics.Typeface']]"
			[Register ("setContentTypeFace", "(Landroid/graphics/Typeface;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;", "GetSetContentTypeFace_Landroid_graphics_Typeface_Handler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetContentTypeFace (global::Android.Graphics.Typeface typeFace)
			{
				// Typeface parameter with a Builder result.
				const string __id = "setContentTypeFace.(Landroid/graphics/Typeface;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null typeFace goes to Java as null; otherwise the wrapper's existing handle is
				// passed.
				__args [0] = new JniArgumentValue ((typeFace == null) ? IntPtr.Zero : ((global::Java.Lang.Object) typeFace).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Wrapped before the KeepAlive so the Typeface stays reachable through the entire
				// call.
				var __return = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Prevents the Typeface wrapper from being finalized while Java may still hold
				// only its raw handle.
				GC.KeepAlive (typeFace);
				return __return;
			}

			/// <summary>
			/// Delegate cache for setDismissType, which takes an object of the library's config
			/// DismissType class.
			/// </summary>
			static Delegate cb_setDismissType_Lselvovex_ir_jaldadex_showcaseviewlib_config_DismissType_;
			static Delegate GetSetDismissType_Lselvovex_ir_jaldadex_showcaseviewlib_config_DismissType_Handler ()
			{
				if (cb_setDismissType_Lselvovex_ir_jaldadex_showcaseviewlib_config_DismissType_ == null)
					cb_setDismissType_Lselvovex_ir_jaldadex_showcaseviewlib_config_DismissType_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetDismissType_Lselvovex_ir_jaldadex_showcaseviewlib_config_DismissType_);
				return cb_setDismissType_Lselvovex_ir_jaldadex_showcaseviewlib_config_DismissType_;
			}

			/// <summary>
			/// Resolves the DismissType handle to its managed peer, or null for a zero handle, and
			/// forwards it to the virtual SetDismissType.
			/// </summary>
			static IntPtr n_SetDismissType_Lselvovex_ir_jaldadex_showcaseviewlib_config_DismissType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dismissType)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType p0 = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType> (native_dismissType, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetDismissType (p0));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='setDismissType' and count(parameter)=1 and parameter[1][@type='selvovex.ir.jaldadex.showcaseviewlib.config.DismissType']]"
			[Register ("setDismissType", "(Lselvovex/ir/jaldadex/showcaseviewlib/config/DismissType;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;", "GetSetDismissType_Lselvovex_ir_jaldadex_showcaseviewlib_config_DismissType_Handler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetDismissType (global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.DismissType dismissType)
			{
				// The parameter type in the signature is the Java DismissType class from the
				// library's config package.
				const string __id = "setDismissType.(Lselvovex/ir/jaldadex/showcaseviewlib/config/DismissType;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// DismissType is bound as a Java.Lang.Object, so its handle is passed directly;
				// null is sent as a zero handle.
				__args [0] = new JniArgumentValue ((dismissType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dismissType).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Result is wrapped before releasing the hold on dismissType below.
				var __return = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Keeps the DismissType wrapper reachable until the Java call has finished using
				// its handle.
				GC.KeepAlive (dismissType);
				return __return;
			}

			/// <summary>
			/// Delegate cache for setGravity, taking the library's config Gravity class, which is
			/// separate from Android's gravity constants.
			/// </summary>
			static Delegate cb_setGravity_Lselvovex_ir_jaldadex_showcaseviewlib_config_Gravity_;
			static Delegate GetSetGravity_Lselvovex_ir_jaldadex_showcaseviewlib_config_Gravity_Handler ()
			{
				if (cb_setGravity_Lselvovex_ir_jaldadex_showcaseviewlib_config_Gravity_ == null)
					cb_setGravity_Lselvovex_ir_jaldadex_showcaseviewlib_config_Gravity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetGravity_Lselvovex_ir_jaldadex_showcaseviewlib_config_Gravity_);
				return cb_setGravity_Lselvovex_ir_jaldadex_showcaseviewlib_config_Gravity_;
			}

			/// <summary>
			/// Maps the incoming Gravity handle to its managed peer, or null, and calls the virtual
			/// SetGravity.
			/// </summary>
			static IntPtr n_SetGravity_Lselvovex_ir_jaldadex_showcaseviewlib_config_Gravity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_gravity)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.Gravity p0 = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.Gravity> (native_gravity, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetGravity (p0));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='setGravity' and count(parameter)=1 and parameter[1][@type='selvovex.ir.jaldadex.showcaseviewlib.config.Gravity']]"
			[Register ("setGravity", "(Lselvovex/ir/jaldadex/showcaseviewlib/config/Gravity;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;", "GetSetGravity_Lselvovex_ir_jaldadex_showcaseviewlib_config_Gravity_Handler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetGravity (global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Configs.Gravity gravity)
			{
				// Signature uses the library's config Gravity class, so an Android gravity int
				// cannot be passed here.
				const string __id = "setGravity.(Lselvovex/ir/jaldadex/showcaseviewlib/config/Gravity;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Null gravity becomes a zero handle; any other value passes its own handle.
				__args [0] = new JniArgumentValue ((gravity == null) ? IntPtr.Zero : ((global::Java.Lang.Object) gravity).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				var __return = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Holds the Gravity wrapper alive past the Java call, since only its raw handle
				// was passed.
				GC.KeepAlive (gravity);
				return __return;
			}

			/// <summary>
			/// Delegate cache for setGuideListener, taking the library's GuideListener interface.
			/// </summary>
			static Delegate cb_setGuideListener_Lselvovex_ir_jaldadex_showcaseviewlib_listener_GuideListener_;
			static Delegate GetSetGuideListener_Lselvovex_ir_jaldadex_showcaseviewlib_listener_GuideListener_Handler ()
			{
				if (cb_setGuideListener_Lselvovex_ir_jaldadex_showcaseviewlib_listener_GuideListener_ == null)
					cb_setGuideListener_Lselvovex_ir_jaldadex_showcaseviewlib_listener_GuideListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetGuideListener_Lselvovex_ir_jaldadex_showcaseviewlib_listener_GuideListener_);
				return cb_setGuideListener_Lselvovex_ir_jaldadex_showcaseviewlib_listener_GuideListener_;
			}

			/// <summary>
			/// Resolves the listener handle to a managed IGuideListener, or null, and passes it to
			/// the virtual SetGuideListener.
			/// </summary>
			static IntPtr n_SetGuideListener_Lselvovex_ir_jaldadex_showcaseviewlib_listener_GuideListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_guideListener)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Listeners.IGuideListener p0 = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Listeners.IGuideListener> (native_guideListener, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetGuideListener (p0));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='setGuideListener' and count(parameter)=1 and parameter[1][@type='selvovex.ir.jaldadex.showcaseviewlib.listener.GuideListener']]"
			[Register ("setGuideListener", "(Lselvovex/ir/jaldadex/showcaseviewlib/listener/GuideListener;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;", "GetSetGuideListener_Lselvovex_ir_jaldadex_showcaseviewlib_listener_GuideListener_Handler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetGuideListener (global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Listeners.IGuideListener guideListener)
			{
				// Interface-typed parameter: the Java method expects an implementation of the
				// library's GuideListener interface.
				const string __id = "setGuideListener.(Lselvovex/ir/jaldadex/showcaseviewlib/listener/GuideListener;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast to Java.Lang.Object requires the listener implementation to be a
				// Java-backed object; a null listener is sent as a zero handle.
				__args [0] = new JniArgumentValue ((guideListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) guideListener).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				var __return = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Keeps the listener wrapper reachable until the call returns; after that, keeping
				// it alive depends on the Java Builder holding its own reference.
				GC.KeepAlive (guideListener);
				return __return;
			}

			/// <summary>
			/// Convenience overload with no Register attribute, so only C# callers use it. It takes
			/// a delegate receiving a View, defaults to null when called with no argument, wraps it
			/// in Listeners.GuideListener and forwards to the interface overload.
			/// </summary>
			public global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetGuideListener (global::System.Action<global::Android.Views.View> actionOnDismiss = null)
			{
				// A new GuideListener is created on every call, so calling this twice gives the
				// Java Builder two distinct listener objects.
				return SetGuideListener (new global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.Listeners.GuideListener (actionOnDismiss));
			}

			/// <summary>
			/// Delegate cache for setIndicatorHeight, with one float in and a Builder reference
			/// out.
			/// </summary>
			static Delegate cb_setIndicatorHeight_F;
			static Delegate GetSetIndicatorHeight_FHandler ()
			{
				if (cb_setIndicatorHeight_F == null)
					cb_setIndicatorHeight_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_L) n_SetIndicatorHeight_F);
				return cb_setIndicatorHeight_F;
			}

			/// <summary>
			/// Forwards a float height from Java to the virtual SetIndicatorHeight and returns its
			/// Builder as a local handle.
			/// </summary>
			static IntPtr n_SetIndicatorHeight_F (IntPtr jnienv, IntPtr native__this, float height)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetIndicatorHeight (height));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='setIndicatorHeight' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setIndicatorHeight", "(F)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;", "GetSetIndicatorHeight_FHandler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetIndicatorHeight (float height)
			{
				// Float height parameter, Builder result.
				const string __id = "setIndicatorHeight.(F)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// height is stored as a jfloat and passed by value.
				__args [0] = new JniArgumentValue (height);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Wraps the returned Builder with ownership of its local reference, so setters can
				// keep being chained.
				return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Delegate cache for setIndicatorWidthSize, using the same float-to-Builder delegate
			/// shape.
			/// </summary>
			static Delegate cb_setIndicatorWidthSize_F;
			static Delegate GetSetIndicatorWidthSize_FHandler ()
			{
				if (cb_setIndicatorWidthSize_F == null)
					cb_setIndicatorWidthSize_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_L) n_SetIndicatorWidthSize_F);
				return cb_setIndicatorWidthSize_F;
			}

			/// <summary>
			/// The Java argument is named width here; it is forwarded unchanged to the virtual
			/// SetIndicatorWidthSize.
			/// </summary>
			static IntPtr n_SetIndicatorWidthSize_F (IntPtr jnienv, IntPtr native__this, float width)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetIndicatorWidthSize (width));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='setIndicatorWidthSize' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setIndicatorWidthSize", "(F)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;", "GetSetIndicatorWidthSize_FHandler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetIndicatorWidthSize (float width)
			{
				// Float width parameter, Builder result.
				const string __id = "setIndicatorWidthSize.(F)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// width travels by value as a jfloat, so nothing needs releasing.
				__args [0] = new JniArgumentValue (width);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Returns the Java method's Builder wrapped for chaining.
				return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Delegate cache for setTargetView, which takes an android.view.View.
			/// </summary>
			static Delegate cb_setTargetView_Landroid_view_View_;
			static Delegate GetSetTargetView_Landroid_view_View_Handler ()
			{
				if (cb_setTargetView_Landroid_view_View_ == null)
					cb_setTargetView_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetTargetView_Landroid_view_View_);
				return cb_setTargetView_Landroid_view_View_;
			}

			/// <summary>
			/// Resolves the target View handle to its managed View, or null for a zero handle, and
			/// calls the virtual SetTargetView.
			/// </summary>
			static IntPtr n_SetTargetView_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_view)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_view, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetTargetView (p0));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='setTargetView' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
			[Register ("setTargetView", "(Landroid/view/View;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;", "GetSetTargetView_Landroid_view_View_Handler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetTargetView (global::Android.Views.View view)
			{
				// Parameter type is android.view.View, so any Android view can be passed as the
				// target.
				const string __id = "setTargetView.(Landroid/view/View;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null view is sent to Java as null; otherwise the View's own handle is passed
				// without a new reference.
				__args [0] = new JniArgumentValue ((view == null) ? IntPtr.Zero : ((global::Java.Lang.Object) view).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Result wrapped before the KeepAlive so the view stays reachable through the
				// whole call.
				var __return = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Keeps the target View wrapper alive until the Java call has finished using its
				// handle.
				GC.KeepAlive (view);
				return __return;
			}

			/// <summary>
			/// Delegate cache for the Builder's setTitle, with one string reference in and a
			/// Builder reference out.
			/// </summary>
			static Delegate cb_setTitle_Ljava_lang_String_;
			static Delegate GetSetTitle_Ljava_lang_String_Handler ()
			{
				if (cb_setTitle_Ljava_lang_String_ == null)
					cb_setTitle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetTitle_Ljava_lang_String_);
				return cb_setTitle_Ljava_lang_String_;
			}

			/// <summary>
			/// Copies the Java title string into a managed string without freeing it, then returns
			/// the Builder from the virtual SetTitle.
			/// </summary>
			static IntPtr n_SetTitle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_title)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_title, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetTitle (p0));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='setTitle' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setTitle", "(Ljava/lang/String;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;", "GetSetTitle_Ljava_lang_String_Handler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetTitle (string title)
			{
				// Java String parameter, Builder result.
				const string __id = "setTitle.(Ljava/lang/String;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;";
				// Creates a local-reference Java copy of title, which the finally block below
				// deletes.
				IntPtr native_title = JNIEnv.NewString (title);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_title);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					// The returned Builder is wrapped inside try, before the finally releases the
					// title string.
					return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Deletes the Java title string on both normal return and exception.
					JNIEnv.DeleteLocalRef (native_title);
				}
			}

			/// <summary>
			/// Delegate cache for the Builder's setTitleTextSize; like the content size, it takes
			/// an int.
			/// </summary>
			static Delegate cb_setTitleTextSize_I;
			static Delegate GetSetTitleTextSize_IHandler ()
			{
				if (cb_setTitleTextSize_I == null)
					cb_setTitleTextSize_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_SetTitleTextSize_I);
				return cb_setTitleTextSize_I;
			}

			/// <summary>
			/// Passes the int straight to the virtual SetTitleTextSize and converts its Builder
			/// result to a local handle.
			/// </summary>
			static IntPtr n_SetTitleTextSize_I (IntPtr jnienv, IntPtr native__this, int size)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetTitleTextSize (size));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='setTitleTextSize' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setTitleTextSize", "(I)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;", "GetSetTitleTextSize_IHandler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetTitleTextSize (int size)
			{
				// Java int parameter, Builder result.
				const string __id = "setTitleTextSize.(I)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// size is stored as a jint in the one argument slot.
				__args [0] = new JniArgumentValue (size);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Wraps the returned Builder, owning its local reference.
				return global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Delegate cache for the Builder's setTitleTypeFace.
			/// </summary>
			static Delegate cb_setTitleTypeFace_Landroid_graphics_Typeface_;
			static Delegate GetSetTitleTypeFace_Landroid_graphics_Typeface_Handler ()
			{
				if (cb_setTitleTypeFace_Landroid_graphics_Typeface_ == null)
					cb_setTitleTypeFace_Landroid_graphics_Typeface_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetTitleTypeFace_Landroid_graphics_Typeface_);
				return cb_setTitleTypeFace_Landroid_graphics_Typeface_;
			}

			/// <summary>
			/// Resolves the caller's Typeface handle without owning it, null staying null, and
			/// calls the virtual SetTitleTypeFace.
			/// </summary>
			static IntPtr n_SetTitleTypeFace_Landroid_graphics_Typeface_ (IntPtr jnienv, IntPtr native__this, IntPtr native_typeFace)
			{
				global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder __this = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Graphics.Typeface p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (native_typeFace, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetTitleTypeFace (p0));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='selvovex.ir.jaldadex.showcaseviewlib']/class[@name='GuideView.Builder']/method[@name='setTitleTypeFace' and count(parameter)=1 and parameter[1][@type='android.graphics.Typeface']]"
			[Register ("setTitleTypeFace", "(Landroid/graphics/Typeface;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;", "GetSetTitleTypeFace_Landroid_graphics_Typeface_Handler")]
			public virtual unsafe global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder SetTitleTypeFace (global::Android.Graphics.Typeface typeFace)
			{
				// Typeface parameter with a Builder result; this is distinct from
				// setContentTypeFace's id.
				const string __id = "setTitleTypeFace.(Landroid/graphics/Typeface;)Lselvovex/ir/jaldadex/showcaseviewlib/GuideView$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null typeFace goes across as a zero handle; otherwise its handle is passed as
				// is.
				__args [0] = new JniArgumentValue ((typeFace == null) ? IntPtr.Zero : ((global::Java.Lang.Object) typeFace).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The result is stored so the KeepAlive below runs after both the call and the
				// wrapping.
				var __return = global::Java.Lang.Object.GetObject<global::SelvoVex.IR.Jaldadex.ShowCaseViewLib.GuideView.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				// Keeps the Typeface wrapper reachable until Java has finished with the handle
				// taken from it.
				GC.KeepAlive (typeFace);
				return __return;
			}
		}
	}
}
