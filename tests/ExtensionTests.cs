/*
 * Checks the static extension helpers: race-time and place formatting, Transform and Rigidbody
 * helpers, per-component vector math and the LetterSpacing mesh effect. Each test builds plain
 * objects or values, calls one helper and compares the result with values worked out by hand,
 * using Near where floating-point results may drift.
 */
using System.Collections.Generic;
using System.Linq;
using PelleRex.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PelleRex.Utilities.ExtentionMethods;

public class ExtensionTests : SceneTest
{
    [Theory]
    [InlineData(75.5f, RaceTimeFormat.Default, "01:15:30")]
    [InlineData(599.99f, RaceTimeFormat.Min2dSec2dSub2d, "09:59:59")]
    [InlineData(75.25f, RaceTimeFormat.Min1dSec2dSMil3d, "1'15.250")]
    [InlineData(75.5f, (RaceTimeFormat)3, "")]
    public void ToRaceTime_shows_minutes_seconds_and_sixtieths_or_milliseconds(float time, RaceTimeFormat format, string shown) =>
        Assert.Equal(shown, time.ToRaceTime(format));

    [Theory]
    [InlineData(1, "1st")]
    [InlineData(2, "2nd")]
    [InlineData(3, "3rd")]
    [InlineData(4, "4th")]
    [InlineData(0, "")]
    public void ToPosition_adds_the_place_suffix(int place, string shown) => Assert.Equal(shown, place.ToPosition());

    [Fact]
    public void Transform_helpers_reset_match_and_parent_locally_or_in_world()
    {
        var parent = new GameObject("Parent").transform;
        parent.position = new Vector3(10, 0, 0);
        var t = Enumerable.Range(0, 4).Select(i => new GameObject("Piece").transform).ToArray();
        foreach (var piece in t.Take(3))
        {
            piece.position = new Vector3(1, 2, 3);
            piece.localScale = Vector3.one * 2;
            piece.rotation = Quaternion.Euler(0, 90, 0);
        }
        // Only t[0] and t[1] sit under the parent at x = 10, so the results show local resets
        // apart from world resets.
        t[0].parent = t[1].parent = parent;

        // ResetTransformations clears local values, which leaves t[0] at the parent's world
        // position (10, 0, 0), while Reset puts t[1] at the world origin.
        t[0].ResetTransformations();
        t[1].Reset();
        // ParentLocal keeps the offset (1, 2, 3) as a local one, so under the parent at x = 10 the
        // piece ends at (11, 2, 3).
        t[2].ParentLocal(parent);
        t[3].MatchTransform(t[2]);

        Near(new Vector3(10, 0, 0), t[0].position);
        Assert.True(t[0].localScale == Vector3.one && t[0].localRotation == Quaternion.identity && t[1].position == Vector3.zero);
        Near(new Vector3(11, 2, 3), t[2].position);
        Assert.True(t[3].position == t[2].position && t[3].rotation == t[2].rotation && t[3].localScale == t[2].localScale);
    }

    [Fact]
    public void Rigidbody_velocities_read_in_the_source_transform_axes()
    {
        var body = new GameObject("Bike").AddComponent<Rigidbody>();
        body.velocity = new Vector3(0, 0, 5);
        body.angularVelocity = new Vector3(2, 0, 0);
        var seat = new GameObject("Seat").transform;
        // Turning the seat 90 degrees about y makes world +z read as local −x and world +x read as
        // local +z, so (0, 0, 5) becomes (−5, 0, 0) and (2, 0, 0) becomes (0, 0, 2).
        seat.rotation = Quaternion.Euler(0, 90, 0);

        Near(new Vector3(-5, 0, 0), body.GetLocalVelocity(seat));
        Near(new Vector3(0, 0, 2), body.GetLocalAngularVelocity(seat));
    }

    [Fact]
    public void Vector_helpers_multiply_and_clamp_each_component()
    {
        Near(new Vector3(2, 0, 12), new Vector3(1, 2, 3).Multiply(new Vector3(2, 0, 4)));
        // Clamp bounds each axis separately: −3 rises to 0, 9 falls to 5, and −1 already lies
        // inside [−2, 0].
        Near(new Vector3(0, 5, -1), new Vector3(-3, 9, -1).Clamp(new Vector3(0, 0, -2), new Vector3(5, 5, 0)));
    }

    [Theory]
    [InlineData(TextAnchor.UpperLeft, new[] { 0f, 4, 8, 0, 0, 4 })]
    [InlineData(TextAnchor.MiddleCenter, new[] { -4f, 0, 4, 0, -2, 2 })]
    [InlineData(TextAnchor.LowerRight, new[] { -8f, -4, 0, 0, -4, 0 })]
    public void LetterSpacing_spreads_each_line_by_its_spacing_from_its_alignment(TextAnchor alignment, float[] shifts)
    {
        var go = Make("Label", null, true);
        var text = go.AddComponent<Text>();
        // Two lines of three and two characters; the 36 blank vertices are six per character, all
        // starting at x = 0.
        text.text = "ABC\nDE";
        text.fontSize = 40;
        text.alignment = alignment;
        var spacing = go.AddComponent<LetterSpacing>();
        spacing.spacing = 10;
        go.SetActive(true);
        var mesh = new VertexHelper();
        mesh.AddUIVertexTriangleStream(Enumerable.Repeat(new UIVertex(), 36).ToList());

        spacing.ModifyMesh(mesh);

        var verts = new List<UIVertex>();
        mesh.GetUIVertexStream(verts);
        // Each character's six vertices share one shift, in steps of 4 here: left alignment
        // spreads from the line start (0, 4, 8), centre spreads around the middle (−4, 0, 4 and
        // −2, 2), and right spreads back from the end.
        Assert.Equal(shifts.SelectMany(x => Enumerable.Repeat(x, 6)), verts.Select(v => v.position.x));
    }
}
