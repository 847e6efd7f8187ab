/*
 * Scene singleton whose two overrides turn on its base's don't-destroy and skip-duplicate-log
 * options.
 */
using ValdaRix.Singletons;

public class IndestructableAudioListener : SceneSingleton<IndestructableAudioListener> {

	protected override bool DontDestroySingleton { get { return true; } }

	protected override bool SkipExistingInstanceLogMessage { get { return true; } }

}
