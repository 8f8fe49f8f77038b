/*
 * Advances HintFinder to its next challenge node and gives a challenge-graph hint, making the same
 * calls whether run or skipped.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class GiveDagHintAction : Action
{
    public override string ActionName { get { return "Give DAG Hint"; } }

    protected override IEnumerator _StartAction()
    {
        HintFinder.InitNextChallengeNode();
        HintStatus.GiveChallengeGraphHint(true);
        yield break;
    }

    public override Coroutine Skip()
    {
        HintFinder.InitNextChallengeNode();
        HintStatus.GiveChallengeGraphHint(true);
        return null;
    }
}
