/* 替身 (stand-in): Windows 的 User32.dll。导出 FindWindow 与 SendMessage, 经 Mono 的嵌入
   接口转给 Stubs 程序集里的 Stubs.User32 托管类。不链接任何库, 符号由 mono 进程提供。 */
#include <stdint.h>

typedef void MonoImage;
typedef void MonoClass;
typedef void MonoMethod;
typedef void MonoObject;

extern MonoImage *mono_image_loaded(const char *name);
extern MonoClass *mono_class_from_name(MonoImage *image, const char *name_space, const char *name);
extern MonoMethod *mono_class_get_method_from_name(MonoClass *klass, const char *name, int param_count);
extern MonoObject *mono_runtime_invoke(MonoMethod *method, void *obj, void **params, MonoObject **exc);
extern void *mono_object_unbox(MonoObject *obj);

static MonoObject *invoke(const char *name, int count, void **args)
{
    MonoImage *image = mono_image_loaded("Stubs");
    MonoClass *klass = image ? mono_class_from_name(image, "Stubs", "User32") : 0;
    MonoMethod *method = klass ? mono_class_get_method_from_name(klass, name, count) : 0;
    MonoObject *exc = 0;
    MonoObject *result = method ? mono_runtime_invoke(method, 0, args, &exc) : 0;
    return exc ? 0 : result;
}

void *FindWindow(const char *lpClassName, const char *lpWindowName)
{
    void *args[2] = { &lpClassName, &lpWindowName };
    MonoObject *result = invoke("FindWindow", 2, args);
    return result ? *(void **)mono_object_unbox(result) : 0;
}

int SendMessage(void *hWnd, int Msg, int wParam, void *lParam)
{
    intptr_t w = wParam;
    void *args[4] = { &hWnd, &Msg, &w, &lParam };
    MonoObject *result = invoke("SendMessage", 4, args);
    return result ? *(int *)mono_object_unbox(result) : 0;
}
