/*
 * Declares the delegate types that fix the native call shape of Java methods bridged to .NET: each
 * takes the JNI environment pointer and the receiver handle, then the method's own arguments as C#
 * primitives or IntPtr handles.
 */
using System;

/// <summary>
/// The generator's marshal delegates for this binding. Names encode the JNI signature: after the
/// two P's for env and receiver come parameter kinds, then the return kind after the underscore.
/// </summary>
internal delegate int _JniMarshal_PP_I (IntPtr jnienv, IntPtr klass);
internal delegate void _JniMarshal_PP_V (IntPtr jnienv, IntPtr klass);
internal delegate void _JniMarshal_PPI_V (IntPtr jnienv, IntPtr klass, int p0);
internal delegate int _JniMarshal_PPL_I (IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate IntPtr _JniMarshal_PPL_L (IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate void _JniMarshal_PPL_V (IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate int _JniMarshal_PPLI_I (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1);
internal delegate long _JniMarshal_PPLI_J (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1);
internal delegate IntPtr _JniMarshal_PPLI_L (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1);
internal delegate IntPtr _JniMarshal_PPLII_L (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1, int p2);
/// <summary>
/// The trailing DD are the two double arguments, p7 and p8, which follow the six ints.
/// </summary>
internal delegate IntPtr _JniMarshal_PPLIIIIIIDD_L (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1, int p2, int p3, int p4, int p5, int p6, double p7, double p8);
internal delegate IntPtr _JniMarshal_PPLIIIIIIL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1, int p2, int p3, int p4, int p5, int p6, IntPtr p7);
internal delegate IntPtr _JniMarshal_PPLL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate void _JniMarshal_PPLLIIIII_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, int p2, int p3, int p4, int p5, int p6);
/// <summary>
/// The final Z arrives as a C# bool.
/// </summary>
internal delegate void _JniMarshal_PPLLIIIIIZ_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, int p2, int p3, int p4, int p5, int p6, bool p7);
