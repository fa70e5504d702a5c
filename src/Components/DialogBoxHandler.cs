/*
 * Keeps one pending task per open dialog on a stack, so the last dialog shown is the first
 * completed. An id is the stack depth right after the push, e.g. 1 for the first dialog and 2 for
 * one opened on top of it. Completing pops the top task and raises HidingDialog with the depth
 * read before the pop, which matches that task's id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JalreZa.WasmClient.Components;

public class DialogBoxHandler
    {
    private Stack<TaskCompletionSource<object>> _stack = new();

    public bool IsDialogOpen => _stack.Count > 0;

    public event Action<int> HidingDialog;
    public event Action<(int Id, Type ComponentType, ParameterMap Parameters)> ShowingDialog;

    public void HideDialog()
        {
        SetResult(null);
        }

    public Task<object> ShowDialogAsync(Type componentType, ParameterMap parameters)
        {
        TaskCompletionSource<object> taskCompletionSource = new();
        lock (_stack)
            {
            _stack.Push(taskCompletionSource);
            }
        ShowingDialog?.Invoke((_stack.Count, componentType, parameters));
        return taskCompletionSource.Task;
        }

    public void SetResult(object result)
        {
        int id = _stack.Count;
        lock (_stack)
            {
            // With no open dialog, Stack.Pop throws InvalidOperationException, so HideDialog and
            // SetResult need at least one dialog shown.
            _stack.Pop().SetResult(result);
            }
        HidingDialog?.Invoke(id);
        }
    }
