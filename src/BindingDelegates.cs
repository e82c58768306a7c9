/*
 * Callback types for an invalid key and for each learning step, which returns a bool.
 */
using UnityEngine;

public delegate void BindingInvalidKey(KeyCode key);

public delegate bool BindingLearningPass(LearningPassDescriptor pass, InputEntry binding);
