<?xml version="1.0" encoding="utf-8"?>
<!-- A state diagram page: its image and documentation, then each state with its outgoing transitions. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html"/>
  <xsl:template match="/contents/AttributeStateDiagram">
    <html>
      <head><title><xsl:value-of select="Name"/></title><link rel="stylesheet" type="text/css" href="style.css"/></head>
      <body>
        <p><a href="index.htm">Index</a></p>
        <h1><xsl:value-of select="Name"/></h1>
        <img src="{modlrdiagram}" alt="{Name}"/>
        <div><xsl:value-of select="doc" disable-output-escaping="yes"/></div>
        <table>
          <xsl:for-each select="Vertex|Vertex/Transition">
            <tr>
              <td class="feature"><xsl:value-of select="Name"/></td>
              <td><xsl:value-of select="doc" disable-output-escaping="yes"/></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
